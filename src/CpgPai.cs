using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each seat's claimed sets (chow, pong, kongs) in the order they were made, up to four. A set
/// takes four slots: three in a row and the kong's fourth tile lying on the middle one.
/// </summary>
public class CpgPai : PaiArr {
	const int cnSetNum = 4;
	List<Majiang>[] AllPai = new List<Majiang>[4];
	List<PaiOper>[] AllOper = new List<PaiOper>[4];		// 每组的操作

	void Start()
	{
		for(int p = 0; p < 4; p++)
		{
			AllPai[p] = new List<Majiang>();
			AllOper[p] = new List<PaiOper>();
			for(int i = 0; i < cnSetNum * 4; i++)
			{
				int s = i / 4, k = i % 4;
				AllPai[p].Add(NewPai(p, k < 3 ? xoffset * (s * 3.5f + k) : xoffset * (s * 3.5f + 1) + yoffset));
			}
		}
	}
	public void Init()
	{
		for(int p = 0; p < 4; p++)
		{
			AllOper[p].Clear();
			foreach(Majiang mj in AllPai[p])
				mj.Visible = false;
		}
	}
	/// <summary>
	/// pai is the set's tile; for a chow its lowest tile, winds counting on round 1-4. An added
	/// kong goes onto its pong; a concealed kong lies face down. ani lays the tiles down.
	/// </summary>
	public void ShowOper(byte playerIndex, PaiOper oper, byte pai, bool ani)
	{
		List<Majiang> pais = AllPai[playerIndex];
		List<PaiOper> opers = AllOper[playerIndex];
		if(oper == PaiOper.OPER_BGANG)
		{
			for(int s = 0; s < opers.Count; s++)
			{
				if(opers[s] == PaiOper.OPER_PENG && pais[s * 4].PaiVal == pai)
				{
					opers[s] = oper;
					Show(pais[s * 4 + 3], pai, false, ani);
					// 抢杠: the added tile stands as the current discard; an Owner past the seats
					// keeps DachuPai's discard slots as they are when it is robbed.
					if(ani)
					{
						CurrDachuPai = pais[s * 4 + 3];
						CurrDachuPai.Owner = (byte)(4 + playerIndex);
					}
					break;
				}
			}
			return;
		}
		int n = opers.Count * 4;
		opers.Add(oper);
		int count = oper == PaiOper.OPER_MGANG || oper == PaiOper.OPER_AGANG ? 4 : 3;
		for(int i = 0; i < count; i++)
		{
			Show(pais[n + i], pai, oper == PaiOper.OPER_AGANG, ani);
			if(oper <= PaiOper.OPER_CHI_R)
				pai = (byte)(pai < 5 ? pai % 4 + 1 : pai + 1);
		}
	}
	void Show(Majiang mj, byte pai, bool down, bool ani)
	{
		mj.Visible = true;
		mj.PaiVal = pai;
		mj.TurnRound = down;
		if(ani)
			mj.PlayAni(MjAni.mjDaopai, true);
	}
	public void ReConnect(List<byte>[] cpg, List<PaiOper>[] oper)
	{
		Init();
		for(byte p = 0; p < 4; p++)
		{
			for(int i = 0; i < cpg[p].Count; i++)
				ShowOper(p, oper[p][i], cpg[p][i], false);
		}
	}
	/// <summary>At the end of the round: each seat's concealed kongs, one tile value per kong in
	/// the order they were made, are turned face up.</summary>
	public void SetLeftPai(List<byte>[] agangPai)
	{
		for(int p = 0; p < agangPai.Length; p++)
		{
			int n = 0;
			for(int s = 0; s < AllOper[p].Count && n < agangPai[p].Count; s++)
			{
				if(AllOper[p][s] != PaiOper.OPER_AGANG)
					continue;
				for(int k = 0; k < 4; k++)
					Show(AllPai[p][s * 4 + k], agangPai[p][n], false, false);
				n++;
			}
		}
	}
	public void FindPaiChangecol(byte val)
	{
		for(int p = 0; p < 4; p++)
		{
			foreach(Majiang mj in AllPai[p])
			{
				if(mj.Visible && !mj.TurnRound && mj.PaiVal == val)
					ChangeColor(mj, MjColor.select);
			}
		}
	}
	/// <summary>The seat's 16 slots, set by set: 0 empty, 100 face down.</summary>
	public List<byte> GetPlayerPai(byte playerIndex)
	{
		List<byte> pai = new List<byte>();
		foreach(Majiang mj in AllPai[playerIndex])
			pai.Add(!mj.Visible ? (byte)0 : mj.TurnRound ? (byte)100 : mj.PaiVal);
		return pai;
	}
}
