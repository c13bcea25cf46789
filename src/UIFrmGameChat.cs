using UnityEngine;

/// <summary>
/// The table chat entry; an item can mute the local player.
/// </summary>
public class UIFrmGameChat : MonoBehaviour {

    private static UIFrmGameChat self = null;
    public static UIFrmGameChat Self
    {
        get
        {
            return self;
        }
    }

    [SerializeField]
    private GameObject btnChat;
    [SerializeField]
    private UILabel txtNoChat;      // 禁言提示

    void Awake()
    {
        if (self == null)
            self = this;
        NoChat(0, null);
    }

    /// <summary>
    /// type 1 mutes (user: who used the item, null if unknown), 0 unmutes.
    /// </summary>
    public void NoChat(int type, Player user)
    {
        btnChat.SetActive(type == 0);
        txtNoChat.gameObject.SetActive(type == 1);
        txtNoChat.text = user == null ? "禁言" : "禁言: " + user.Nick;
    }
}
