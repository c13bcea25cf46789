/*
 * Shows each of the four seats' discarded tiles as a grid of pre-made Majiang objects, 4 rows by 6
 * columns under that seat's keyPoint. Start builds 24 hidden tiles per seat. Chupai shows the
 * seat's next slot, makes it PaiArr.CurrDachuPai and moves it to the seat's DachuPoint. ClearDachu
 * sends that tile back to its grid spot. Hide steps the seat back one slot. DachuIndex is the
 * per-seat cursor that all of these share, and ReConncet rebuilds it from server lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class DachuPai : PaiArr {
	private const int cnRowNum = 6;		// 每玩家牌的列数
	private const int cnLineNum = 4;
	[SerializeField]
	private Transform[] DachuPoint;

	/// <summary>
	/// Start fills one list per seat with 24 hidden tiles in grid order; slot k of any seat sits at
	/// allPaiPos[k] under that seat's keyPoint.
	/// </summary>
	private List<Majiang>[] AllPai=new List<Majiang>[4];
	private Vector3[] allPaiPos = new Vector3[cnLineNum*cnRowNum];
	/// <summary>
	/// For each seat, the next grid slot Chupai will fill, which is also the number of that seat's
	/// tiles placed so far.
	/// </summary>
	private byte[]	 DachuIndex=new byte[4]{0,0,0,0};
	
	void Start() {
		for(int i=0;i<4;i++)
		{
			AllPai[i]=new List<Majiang>();
			DachuIndex[i]=0;
		}

		InitAllPos();
		for(int p=0;p<4;p++)
		{
			for(int i=0; i<cnLineNum;i++)
			{
				for(int m=0;m<cnRowNum;m++)
				{
					// Row-major slot number: row 2, column 3 gives 2*6+3 = 15.
					int index = i*cnRowNum+m;
					GameObject pai = Instantiate(prefPai) as GameObject;
					Majiang paiMajiang = pai.GetComponent<Majiang>();
					paiMajiang.SetParent(keyPoint[p]);
					paiMajiang.LocalPos = allPaiPos[index];
					paiMajiang.Visible = false;
					AllPai[p].Add(paiMajiang);
				}
			}
		}
	}
	void InitAllPos() {
		for(int i=0;i<cnLineNum;i++)
		{
			for(int j=0;j<cnRowNum;j++)
			{
				int alp=i*cnRowNum+j;
				allPaiPos[alp]=PaiArr.xoffset*j+PaiArr.zoffset*i;
				// Each slot is nudged by at most 1% of zoffset either way; InitAllPos runs only
				// from Start, so the nudge stays fixed for the whole session.
				allPaiPos[alp]+=PaiArr.zoffset*UnityEngine.Random.Range(-1f,1f)*0.01f;
			}
		}
	}
	/// <summary>
	/// Resets between hands: every slot is hidden, every index goes back to 0 and there is no
	/// current discard, so the next Chupai starts each seat at slot 0.
	/// </summary>
	public void Init()
	{
		for(int i=0;i<4;i++)
		{
			DachuIndex[i]=0;
		}
		PaiArr.CurrDachuPai=null;
		for(int p=0;p<4;p++)
		{
			foreach (Majiang pai in AllPai[p])
			{
				pai.Visible=false;
			}
		}
	}
	/// <summary>
	/// The given seat's last discard is left out of the grid and shown as the current discard, so
	/// its index stops one short until Chupai places it; a seat with no discards shows none.
	/// </summary>
	public void ReConncet(List<byte>[] DacPai,byte player)
	{
		for(int p=0;p<4;p++)
		{
			// Example: with 5 discards for the given seat, slots 0-3 are shown and the index is
			// set to 4; Chupai then places the fifth tile in slot 4 and leaves the index at 5.
			if(player==p && DacPai[p].Count>0)
			{
				DachuIndex[p]=(byte)(DacPai[p].Count-1);
				for(int i=0;i<DacPai[p].Count-1;i++)
				{
					AllPai[p][i].Visible=true;
					AllPai[p][i].PaiVal=DacPai[p][i];
				}
				Chupai(player,DacPai[p][DacPai[p].Count-1]);
			}else{
				DachuIndex[p]=(byte)DacPai[p].Count;
				for(int j=0;j<DacPai[p].Count;j++)
				{
					AllPai[p][j].Visible=true;
					AllPai[p][j].PaiVal=DacPai[p][j];
				}
			}
		}
	}
	public void Chupai(byte playerIndex, byte val)
	{
		// The slot comes from the seat's index, which must stay below the 24 tiles Start made for
		// each seat.
		AllPai[playerIndex][DachuIndex[playerIndex]].Visible=true;
		AllPai[playerIndex][DachuIndex[playerIndex]].PaiVal=val;
		PaiArr.CurrDachuPai=AllPai[playerIndex][DachuIndex[playerIndex]];
		PaiArr.CurrDachuPai.Owner=playerIndex;
		// The tile leaves its grid spot for the seat's DachuPoint; ClearDachu later moves it back
		// to LocalPos.
		PaiArr.CurrDachuPai.MoveTo(null,DachuPoint[playerIndex],-1);
		EffectHelper.Self.ShowCurrDachu(PaiArr.CurrDachuPai.transform);

		PaiArr.CurrDachuPai.SetLaizi(PaiArr.LaiziArr,PaiArr.GangArr);

		// The index is advanced last, so the lines above act on the slot just filled.
		DachuIndex[playerIndex]++;
	}
	public void ClearDachu()
	{
		if(PaiArr.CurrDachuPai!=null)
		{
			if(PaiArr.CurrDachuPai.Visible)
			{
				PaiArr.CurrDachuPai.MoveTo(PaiArr.CurrDachuPai.LocalPos, new Vector3(1,1,1),0.2f);
				// PlaySound waits 0.2 s, the same as the move time, so the sound plays as the tile
				// lands.
				StartCoroutine(PlaySound());
			}
		}
		
		// Cleared even when the tile was already hidden, so a later Hide finds nothing to take
		// back.
		PaiArr.CurrDachuPai=null;
		EffectHelper.Self.HideCurrDachu();
	}
	IEnumerator PlaySound()
	{
		yield return new WaitForSeconds(0.2f);
		SoundHelper.Self.PlaySound("dapai");
	}
	public void Hide()
	{
		// Takes back the current discard: its owner's index steps back so that the next Chupai
		// reuses the same slot, and the tile is hidden.
		if(PaiArr.CurrDachuPai!=null)
		{
			byte idx=PaiArr.CurrDachuPai.Owner;
			DachuIndex[idx]--;
			if(DachuIndex[idx]<0)
			{
				DachuIndex[idx]=0;
			}
			PaiArr.CurrDachuPai.Visible=false;
			PaiArr.CurrDachuPai=null;
		}
	}
	public void Hide(bool isHu)
	{
		// Acts only when isHu is true, and leaves CurrDachuPai set, so a later ClearDachu finds
		// the tile hidden, does not move it, and clears it.
		if(isHu)
		{
			if(PaiArr.CurrDachuPai!=null)
			{
				byte idx=PaiArr.CurrDachuPai.Owner;
				if(idx<4)
				{
					DachuIndex[idx]--;
					if(DachuIndex[idx]<0)
					{
						DachuIndex[idx]=0;
					}
				}
				PaiArr.CurrDachuPai.Visible=false;
			}
		}
	}
	public void FindPaiChangecol(byte val)
	{
		for(int p=0;p<4;p++)
		{
			foreach (Majiang pai in AllPai[p])
			{
				if(pai.Visible && pai.PaiVal == val)
				{
					ChangeColor(pai, MjColor.select);
				}
			}
		}
	}
	/// <summary>
	/// 获取玩家打出的牌
	/// </summary>
	/// <returns>The player pai.</returns>
	/// <param name="playerindex">Playerindex.</param>
	public List<byte> GetPlayerPai(byte playerindex)
	{
		// Returns one entry per slot, 24 in all, in grid order; hidden slots give 0.
		List<byte>  pai = new List<byte>();
		foreach(Majiang mj in AllPai[playerindex])
		{
			if(mj.Visible)
				pai.Add(mj.PaiVal);
			else
				pai.Add(0);
		}
		return pai;
	}
}
