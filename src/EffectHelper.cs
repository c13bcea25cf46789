/*
 * Shows short-lived visual effects drawn from a pool kept per effect kind. Awake creates an empty
 * list for each kind. GetEffect reuses an inactive pooled object, or asks ResHelper for a new one
 * and adds it to the pool. The show methods activate and place the object, and laterHide
 * deactivates it after a delay, which puts it back into use for the pool. One CurrPai object is
 * cached in dachuEffect and stays visible until HideCurrDachu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EffectHelper : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake; later instances leave it unchanged.
	/// </summary>
	static EffectHelper self=null;
	public static EffectHelper Self{get{return self;}}
	[SerializeField]
	private Transform[] KeyPoint;
	Dictionary<EffectNameIndex,List<GameObject>> dicAlleff=new Dictionary<EffectNameIndex, List<GameObject>>();
	#region 热点
	GameObject dachuEffect;
	#endregion
	void Awake()
	{
		if (self == null) 
			self = this;
		// Only keys 0 to 7 are created here, and GetEffect indexes the dictionary directly, so any
		// other kind throws KeyNotFoundException.
		for(int i=0;i<8;i++)
		{
			List<GameObject> temp=new List<GameObject>();
			dicAlleff.Add((EffectNameIndex)i,temp);
		}
	}
	public void ShowOperEffect(byte playerIndex,PaiOper oper)
	{
		EffectNameIndex effectIdx=EffectNameIndex.None;
		switch(oper)
		{
		case PaiOper.OPER_CHI_L:
		case PaiOper.OPER_CHI_M:
		case PaiOper.OPER_CHI_R:effectIdx=EffectNameIndex.Chi;break;
		case PaiOper.OPER_PENG:effectIdx=EffectNameIndex.Peng;break;
		case PaiOper.OPER_AGANG:
		case PaiOper.OPER_BGANG:
		case PaiOper.OPER_MGANG:
		case PaiOper.OPER_PIZI:
		case PaiOper.OPER_LAIZIG:effectIdx=EffectNameIndex.Gang;break;
		case PaiOper.OPER_BUHUA:break;
		case PaiOper.OPER_JIABEI:break;
		case PaiOper.OPER_TING:break;
		case PaiOper.OPER_HAIDILAO:break;
		case PaiOper.OPER_HU:effectIdx=EffectNameIndex.Hu;break;
		case PaiOper.OPER_NULL:break;
		case PaiOper.OPER_ZHAHU:break;
		default:break;
		}
		// Opers without a case above leave None, so nothing is shown. playerIndex picks the anchor
		// in KeyPoint and must lie inside that array.
		if(effectIdx!=EffectNameIndex.None)
		{
			GameObject eff=GetEffect(effectIdx);
			if(eff!=null)
			{
				eff.SetActive(true);
				Transform trans=eff.transform;
				trans.parent=KeyPoint[playerIndex];
				trans.localPosition=Vector3.zero;
				trans.localRotation=Quaternion.identity;
				StartCoroutine(laterHide(eff ,1.5f));
			}
		} 
	}
	IEnumerator laterHide(GameObject obj,float time)
	{
		yield return new WaitForSeconds(time);
		obj.SetActive(false);
	}
	GameObject GetEffect(EffectNameIndex idx)
	{
		GameObject obj =null;
		// Pool membership rests only on activeSelf, and when several objects are inactive the last
		// one in the list wins. A caller that does not activate the result gets the same object
		// again.
		foreach(GameObject temp in dicAlleff[idx])
		{
			if(!temp.activeSelf)
			     obj=temp;
		}
		if(obj==null)
		{
			obj= ResHelper.Self.GetEffect(idx);
			if(obj!=null)
				dicAlleff[idx].Add(obj);
		}
		return obj;
	}
	//设置当前播放特效
	public void ShowCurrDachu(Transform trans)
	{
		if(dachuEffect==null)
			dachuEffect=GetEffect(EffectNameIndex.CurrPai);
		dachuEffect.SetActive(true);
		Transform dach=dachuEffect.transform;
		dach.parent=trans;
		dach.localPosition=Vector3.zero;
		dach.localScale=new Vector3(1.0f,1.0f,1.0f);
		dach.localRotation=Quaternion.identity;
	}
	//隐藏 特效
	public void HideCurrDachu()
	{
		if(dachuEffect!=null)
			dachuEffect.SetActive(false);
	}
	//显示有时间的特效
	public void ShowEffect(EffectNameIndex eff,Transform trans,float time)
	{
		// A time of zero or less shows nothing. The effect is moved to the world position of trans
		// but is not parented to it.
		if(time>0)
		{
			GameObject obj=GetEffect(eff);
			if(obj!=null)
			{
				Transform objtrans=obj.transform;
				objtrans.position=trans.position;
				obj.SetActive(true);
				StartCoroutine(laterHide(obj,time));
			}
		}
	}
}
