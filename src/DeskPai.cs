/*
 * Shows the wall as 136 tile objects, 17 columns of 2 layers for each of the four seats, and
 * tracks which of them are still there. A slot number is seat*34 + column*2 + layer. PaiIndex
 * lists the remaining slots in draw order: Head is the next tile from the front and Tail the next
 * from the back. SetSaiziArr builds that order from the banker and the dice, Fapai removes tiles
 * from either end or at a position, UpdateLaiziPos sets the separate wild tile on the back end,
 * and SetLeftPai fills in tile values.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeskPai : PaiArr
{
	private const int cnRowNum = 17;		// 每玩家牌的列数
	private const int cnLayerNum = 2;		

	private Majiang							Laizipi;
	private List<Majiang>					AllPai=new List<Majiang>();
	private Vector3[] 						allPaiPos = new Vector3[cnRowNum*cnLayerNum];
	private List<int>                       PaiIndex=new List<int>(70);
	/// <summary>
	/// Set by Init and cleared by Hide; while it is false, SetSaiziArr, Fapai, UpdateLaiziPos,
	/// SetLeftPai and FindPaiChangecol return at once.
	/// </summary>
	private bool visible = true;

	public Majiang LaiziPi
	{
		get{return Laizipi;}
	}
	public Majiang Head
	{
		get
		{
			if(PaiIndex.Count>0)
				return AllPai[PaiIndex[0]];
			else
				return null;
		}
	}

	/// <summary>
	/// When the last two entries form a stacked pair, meaning the second-last is one higher (e.g.
	/// ..., 35, 34), the layer-1 slot 35 is taken first; otherwise Tail is the last entry.
	/// </summary>
	public Majiang Tail
	{
		get
		{
			int leng =PaiIndex.Count;
			if(leng>0)
			{
				if(leng-2>-1 && PaiIndex[leng-2]-PaiIndex[leng-1]==1)
				{
					return AllPai[PaiIndex[leng-2]];
				}
				else
				{
					return AllPai[PaiIndex[leng-1]];
				}
			}
			else
				return null;
		}
	}
	
	void Start ()
	{
		InitAllPos();

		for(int p=0;p<4;p++)
		{
			for(int i=0; i<cnRowNum;i++)
			{
				for(int m=0;m<cnLayerNum;m++)
				{
					// Within a seat this matches allPaiPos (column 5, layer 1 gives 11), and the
					// order of AllPai adds 34 for each seat.
					int index = i*cnLayerNum+m;
					GameObject pai = Instantiate(prefPai) as GameObject;
					Majiang paiMajiang = pai.GetComponent<Majiang>();
					paiMajiang.SetParent(keyPoint[p]);
					paiMajiang.LocalPos = allPaiPos[index];
					paiMajiang.Visible = false;
					AllPai.Add(paiMajiang);
				}
			}
		}

		GameObject laizi = Instantiate(prefPai) as GameObject;
		Laizipi = laizi.GetComponent<Majiang>();
		Laizipi.SetParent(transform);
		Laizipi.Visible = false;
	}

	void InitAllPos()
	{
		for(int i=0;i<cnRowNum;i++)
		{
			for(int m=0;m<cnLayerNum;m++)
			{
				int index = i*cnLayerNum+m;
				allPaiPos[index] = xoffset*i+yoffset*m;
				// Each slot is nudged by at most 3% of zoffset either way.
				allPaiPos[index]+=zoffset*UnityEngine.Random.Range(-1f,1f)*0.03f;
			}
		}
	}
	
	public void Init()
	{
		visible=true;
		Laizipi.Visible = false;
		foreach(Majiang mj in AllPai)
		{
			mj.Visible=false;
		}
	}
	public void Hide()
	{
		visible=false;
		Laizipi.Visible = false;
		foreach(Majiang mj in AllPai)
		{
			mj.Visible=false;
		}
	}
    /// <summary>
    /// show  麻将牌
    /// </summary>
    public void Show()
    {
        foreach (Majiang mj in AllPai)
        {
            mj.Visible = true;
        }
    }
	/// <summary>
	/// Only hides the wall, so after a reconnect it stays empty and ignores Fapai and the other
	/// guarded calls until Init runs.
	/// </summary>
	public void ReConncet(byte zhuangIdx, byte[] saizi, int leftpai, int ganpai, byte pizi)
	{
		Hide();
	}
	public void Fapai(int num,bool ishead)
	{
		if(!visible)
			return;
		// Removes num tiles, from the front when ishead and otherwise from the back using the same
		// pair rule as Tail; if fewer than num remain, nothing is removed.
		if(ishead)
		{
			if(PaiIndex.Count>=num)
			{
				for(int j=0;j<num;j++)
				{
					AllPai[PaiIndex[0]].Visible=false;
					PaiIndex.RemoveAt(0);
				}
			}
		}else
		{
			if(PaiIndex.Count>=num)
			{
				for(int i=0;i<num;i++)
				{
					int counts = PaiIndex.Count;
					if(counts-2>-1 && PaiIndex[counts-2]-PaiIndex[counts-1]==1)
					{
						AllPai[PaiIndex[counts-2]].Visible=false;
						PaiIndex.RemoveAt(counts-2);
					}else{
						AllPai[PaiIndex[counts-1]].Visible=false;
						PaiIndex.RemoveAt(counts-1);
					}
				}
			}
		}
	}
	public void Fapai(int indx)//把某一张牌设置为不可见
	{
		if(!visible)
			return;
		// indx is a position in draw order, not a slot number; an out-of-range indx does nothing.
		if(PaiIndex.Count>indx)
		{
			AllPai[PaiIndex[indx]].Visible=false;
			PaiIndex.RemoveAt(indx);
		}
	}
	public void SetSaiziArr(byte zhuangIdx, byte[] saizi)
	{
		if(!visible)
			return;
		// Cleared first, so the order is rebuilt from scratch on each call.
		PaiIndex.Clear();
		byte TotalPoint=0;
		byte DotPoint=7;
		TotalPoint =(byte)(saizi[0]+saizi[1]);
		DotPoint = DotPoint>saizi[0]?saizi[0]:DotPoint;
		DotPoint = DotPoint>saizi[1]?saizi[1]:DotPoint;

		// Example: banker 0 with dice 3 and 5 gives TotalPoint 8 and DotPoint 3 (the smaller die,
		// since DotPoint starts at 7); counter is (0+8-1)%4 = 3, pos is 16-3 = 13 and start is
		// 3*34+13*2+1 = 129, so PaiIndex runs 129 down to 0 and then 135 down to 130, all 136
		// slots.
		int counter =(zhuangIdx+TotalPoint-1)%4;
		// If the count lands on the banker, it moves to the seat opposite.
		if(counter == zhuangIdx)
		{
			counter = (counter+2)%4;
		}
		int pos = 16-DotPoint;
		int start = counter*cnRowNum*2+pos*2+1;
		for(int j=start;j>-1;j--)
		{
			PaiIndex.Add(j);
		}
		for(int j=4*cnRowNum*cnLayerNum-1;j>start;j--)
		{
			PaiIndex.Add(j);
		}

	}
	
	public void UpdateLaiziPos(bool playanim)
	{
		if(!visible)
			return;
		if(PaiIndex.Count>0)
		{
			int leng =PaiIndex.Count;
			// Needs at least two tiles left; with one or none, the wild tile stays where it was.
			if(leng -2>-1)
			{
				if(PaiIndex[leng-2]-PaiIndex[leng-1]==1)
				{
					Transform trs =this.Tail.transform;
					Laizipi.transform.position = trs.position;
					Laizipi.transform.rotation = trs.rotation;
					if(playanim){
						this.Tail.PlayAni(MjAni.mjNextAni,true);
					}else{
						this.Tail.PlayAni(MjAni.mjNextAni,true);
					}
				}else
				{
					// The last tile has no partner left, so the wild tile takes the spot of the
					// slot just above it; that slot number must be below 136.
					Transform trs=AllPai[PaiIndex[leng-1]+1].transform;
					Laizipi.transform.position = trs.position;
					Laizipi.transform.rotation = trs.rotation;
				}
			}
		}
	}

	public void SetLeftPai(List<byte> DeskPai)
	{
		if(!visible)
			return;
		StartCoroutine(FenLeftPai(DeskPai));
	}
	System.Collections.IEnumerator FenLeftPai(List<byte> DeskPai)
	{
		// The slots are taken as they stand now, so tiles drawn meanwhile shift nothing.
		List<int> slots = new List<int>(PaiIndex);
		int leng = slots.Count;
		// Fills one value per frame in draw order; DeskPai needs at least as many entries as there
		// were slots left.
		for(int i=0;i<leng;i++)
		{
			AllPai[slots[i]].PaiVal = DeskPai[i];

			yield return 1;
		}
	}
	public void FindPaiChangecol(byte val)
	{
		if(!visible)
			return;
		// Only the wild tile is checked; wall tiles are never highlighted here.
		if( Laizipi.PaiVal == val )
				ChangeColor (Laizipi,MjColor.select);
	}

}
