using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the tile groups on the table (wall, discards, hands, sets, flowers): the tile prefab,
/// one anchor per seat, the tile spacings, the current discard, the laizi lists and the tiles
/// that were tinted.
/// </summary>
public class PaiArr : MonoBehaviour {
	[SerializeField]
	protected GameObject prefPai;
	[SerializeField]
	protected Transform[] keyPoint;		// 每个座位一个, 按座位序号

	// 牌的尺寸: 宽, 厚, 长
	public static readonly Vector3 xoffset = new Vector3(0.7f, 0f, 0f);
	public static readonly Vector3 yoffset = new Vector3(0f, 0.5f, 0f);
	public static readonly Vector3 zoffset = new Vector3(0f, 0f, 1f);

	public static Majiang CurrDachuPai = null;		// 当前打出的牌
	public static List<byte> LaiziArr = new List<byte>();
	public static List<byte> GangArr = new List<byte>();
	private static List<Majiang> colored = new List<Majiang>();

	public static void SetLaizi(List<byte> laiziArr, List<byte> gangArr)
	{
		LaiziArr = laiziArr;
		GangArr = gangArr;
	}
	/// <summary>Tints a tile and remembers it; a tile locked with unclick keeps its colour.</summary>
	public static void ChangeColor(Majiang mj, MjColor col)
	{
		if(mj.PaiColor == MjColor.unclick)
			return;
		mj.PaiColor = col;
		if(!colored.Contains(mj))
			colored.Add(mj);
	}
	/// <summary>Gives the normal colour back, except to the locked tiles.</summary>
	public static void ReColor()
	{
		Free(false);
	}
	/// <summary>Gives the normal colour back to the locked tiles.</summary>
	public static void UnLockColor()
	{
		Free(true);
	}
	static void Free(bool locked)
	{
		colored.RemoveAll(delegate(Majiang mj) {
			if((mj.PaiColor == MjColor.unclick) != locked)
				return false;
			mj.PaiColor = MjColor.normal;
			return true;
		});
	}
	/// <summary>A hidden tile of the prefab resting at pos under the seat's anchor.</summary>
	protected Majiang NewPai(int seat, Vector3 pos)
	{
		Majiang mj = (Instantiate(prefPai) as GameObject).GetComponent<Majiang>();
		mj.SetParent(keyPoint[seat]);
		mj.LocalPos = pos;
		mj.Visible = false;
		return mj;
	}
}
