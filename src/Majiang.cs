using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// One tile, the script on the tile prefab: a Renderer whose texture shows the face, an Animation
/// with one clip per MjAni, and two hidden children "laizi" and "gang" that mark wild tiles.
/// Visible is the object's active state; LocalPos is where the tile rests under its parent.
/// </summary>
public class Majiang : MonoBehaviour {
	const int cnLayer2D = 8;		// 手牌摄像机的层
	static readonly Color[] colors = { Color.white, new Color(1f, 0.9f, 0.4f), new Color(0.6f, 0.8f, 1f), Color.gray };

	public event MjClick eventPai;
	public bool EventsEnable;
	public byte Owner;				// 打出这张牌的玩家

	private byte paiVal;
	private bool turned;
	private bool selected;
	private bool is2D;
	private MjColor color;
	private Vector3 localPos;
	private Renderer face;
	private Animation anim;
	private GameObject laiziMark;
	private GameObject gangMark;
	private Coroutine moving;
	private Vector3 toPos, toScale;
	private Quaternion toRot;

	void Awake()
	{
		face = GetComponent<Renderer>();
		anim = GetComponent<Animation>();
		laiziMark = transform.Find("laizi").gameObject;
		gangMark = transform.Find("gang").gameObject;
	}

	public byte PaiVal
	{
		get{return paiVal;}
		set{paiVal = value; Mark(false, false); ShowFace();}
	}
	/// <summary>花色: 0 字牌, 1-3 万条筒</summary>
	public byte Huase
	{
		get{return (byte)((paiVal - 1) / 9);}
	}
	public bool Visible
	{
		get{return gameObject.activeSelf;}
		set{gameObject.SetActive(value);}
	}
	/// <summary>Face down.</summary>
	public bool TurnRound
	{
		get{return turned;}
		set{turned = value; ShowFace();}
	}
	public MjColor PaiColor
	{
		get{return color;}
		set{color = value; face.material.color = colors[(int)value];}
	}
	/// <summary>Lifted out of the row, as the hovered tile of the hand.</summary>
	public bool ISelected
	{
		get{return selected;}
		set{selected = value; Move(localPos + (value ? PaiArr.yoffset : Vector3.zero), transform.localRotation, transform.localScale, -1);}
	}
	/// <summary>Shown on the hand camera's layer; setting it shows the tile.</summary>
	public bool To2D
	{
		get{return is2D;}
		set
		{
			is2D = value;
			foreach (Transform t in transform) t.gameObject.layer = value ? cnLayer2D : 0;
			gameObject.layer = value ? cnLayer2D : 0;
			if(value) Visible = true;
		}
	}
	/// <summary>Shown on the table with the 3D camera.</summary>
	public bool To3D
	{
		get{return !is2D;}
		set{To2D = !value;}
	}
	public Vector3 LocalPos
	{
		get{return localPos;}
		set{SetLocalPos(value);}
	}
	public void SetParent(Transform parent)
	{
		transform.SetParent(parent, false);
	}
	/// <summary>Puts the tile at once where it rests.</summary>
	public void SetLocalPos(Vector3 pos)
	{
		localPos = pos;
		Move(pos, transform.localRotation, transform.localScale, -1);
	}
	/// <summary>Moves to a new resting place, over time seconds (at once when time is not above 0).</summary>
	public void MoveTo(Vector3 pos, float time = -1)
	{
		MoveTo(pos, transform.localScale, time);
	}
	public void MoveTo(Vector3 pos, Vector3 scale, float time)
	{
		localPos = pos;
		Move(pos, transform.localRotation, scale, time);
	}
	/// <summary>Goes to another transform's place, rotation and scale (from 'from' when given);
	/// the resting place stays.</summary>
	public void MoveTo(Transform from, Transform to, float time = -1)
	{
		if(from != null) MoveTo(null, from);
		Transform p = transform.parent;
		Move(p.InverseTransformPoint(to.position), Quaternion.Inverse(p.rotation) * to.rotation, to.localScale, time);
	}
	/// <summary>Comes back to a resting place, upright and at normal size.</summary>
	public void MoveBack(Vector3 pos, float time)
	{
		localPos = pos;
		Move(pos, Quaternion.identity, Vector3.one, time);
	}
	void Move(Vector3 pos, Quaternion rot, Vector3 scale, float time)
	{
		if(moving != null) StopCoroutine(moving);
		moving = null;
		toPos = pos;
		toRot = rot;
		toScale = scale;
		if(time > 0 && gameObject.activeInHierarchy)
			moving = StartCoroutine(Moving(time));
		else
			Place();
	}
	IEnumerator Moving(float time)
	{
		Transform t = transform;
		Vector3 pos = t.localPosition, scale = t.localScale;
		Quaternion rot = t.localRotation;
		for(float k = 0; k < 1; )
		{
			yield return null;
			k = Mathf.Clamp01(k + Time.deltaTime / time);
			t.localPosition = Vector3.Lerp(pos, toPos, k);
			t.localRotation = Quaternion.Slerp(rot, toRot, k);
			t.localScale = Vector3.Lerp(scale, toScale, k);
		}
		moving = null;
	}
	void Place()
	{
		transform.localPosition = toPos;
		transform.localRotation = toRot;
		transform.localScale = toScale;
	}
	// A tile hidden while moving ends up where it was going.
	void OnDisable()
	{
		if(moving != null) Place();
		moving = null;
	}

	/// <summary>rewind: the clip starts again from its first frame.</summary>
	public void PlayAni(MjAni ani, bool rewind)
	{
		if(rewind) anim.Rewind(ani.ToString());
		anim.Play(ani.ToString());
	}
	/// <summary>Marks a laizi (wild) tile or a laizi-kong tile; a new PaiVal clears the marks.</summary>
	public void SetLaizi(List<byte> laiziArr, List<byte> gangArr)
	{
		Mark(laiziArr.Contains(paiVal), gangArr.Contains(paiVal));
	}
	void Mark(bool laizi, bool gang)
	{
		laiziMark.SetActive(laizi);
		gangMark.SetActive(gang);
	}
	void ShowFace()
	{
		face.material.mainTexture = Resources.Load<Texture2D>("majiang/" + (turned ? "back" : paiVal.ToString()));
	}

	// NGUI sends these to the object under the pointer.
	void OnClick()
	{
		Raise(0);
	}
	void OnHover(bool isOver)
	{
		Raise(isOver ? 1 : 2);
	}
	void Raise(int way)
	{
		if(EventsEnable && eventPai != null) eventPai(this, way);
	}
}
