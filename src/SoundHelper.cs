using UnityEngine;

/// <summary>
/// Plays the table's sounds, Resources/sound/&lt;name&gt;, through one AudioSource. Voices are
/// named by number: a tile's value, or a choice such as 60-64.
/// </summary>
public class SoundHelper : MonoBehaviour {
	private static SoundHelper self = null;
	public static SoundHelper Self {get{return self;}}
	private AudioSource audioSrc;

	void Awake()
	{
		if (self == null) self = this;
		audioSrc = gameObject.AddComponent<AudioSource>();
	}
	public void PlaySound(string name)
	{
		audioSrc.PlayOneShot(Resources.Load<AudioClip>("sound/" + name));
	}
	/// <summary>The voice of a player's operation: a discard says its tile, the rest their name.</summary>
	public void PlayOper(byte playerIndex, PaiOper oper, byte pai)
	{
		PlaySound(oper == PaiOper.OPER_CHUPAI ? pai.ToString() : oper.ToString());
	}
	public void PlayChoose(string name, int playerIndex)
	{
		PlaySound(name);
	}
}
