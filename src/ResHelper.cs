using UnityEngine;

/// <summary>
/// Loads the table's art from Resources.
/// </summary>
public class ResHelper : MonoBehaviour {
	private static ResHelper self = null;
	public static ResHelper Self {get{return self;}}

	void Awake()
	{
		if (self == null) self = this;
	}
	/// <summary>A new instance of the effect's prefab, Resources/effect/&lt;name&gt;.</summary>
	public GameObject GetEffect(EffectNameIndex idx)
	{
		return Instantiate(Resources.Load<GameObject>("effect/" + idx)) as GameObject;
	}
}
