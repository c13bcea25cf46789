using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Each seat's flowers and laizi kongs (pizi and laizi tiles laid aside), in one row.
/// </summary>
public class BuhuaPai : PaiArr {
	const int cnPaiNum = 12;		// 每玩家最多的张数
	List<Majiang>[] AllPai = new List<Majiang>[4];

	void Start()
	{
		for(int p = 0; p < 4; p++)
		{
			AllPai[p] = new List<Majiang>();
			for(int i = 0; i < cnPaiNum; i++)
				AllPai[p].Add(NewPai(p, xoffset * i));
		}
	}
	public void Init()
	{
		for(int p = 0; p < 4; p++)
		{
			foreach(Majiang mj in AllPai[p])
				mj.Visible = false;
		}
	}
	/// <summary>Lays the tile in the seat's next free slot, with its laizi mark.</summary>
	public void ShowOper(byte playerIndex, PaiOper oper, byte pai)
	{
		Majiang mj = AllPai[playerIndex].Find(delegate(Majiang m) { return !m.Visible; });
		mj.Visible = true;
		mj.PaiVal = pai;
		mj.SetLaizi(LaiziArr, GangArr);
	}
	public void ReConncet(List<byte>[] buhua)
	{
		Init();
		for(byte p = 0; p < 4; p++)
		{
			foreach(byte pai in buhua[p])
				ShowOper(p, PaiOper.OPER_BUHUA, pai);
		}
	}
	/// <summary>The seat's slots in order, 0 where empty.</summary>
	public List<byte> GetPlayerPai(byte playerIndex)
	{
		List<byte> pai = new List<byte>();
		foreach(Majiang mj in AllPai[playerIndex])
			pai.Add(mj.Visible ? mj.PaiVal : (byte)0);
		return pai;
	}
}
