/*
 * Creates one shared instance on first use and writes each user event as one line of Unity's log.
 */
using UnityEngine;

/// <summary>
/// 用户行为统计: the events go to the log.
/// </summary>
public class velnetraTalkingData
{
    private static velnetraTalkingData self = null;
    public static velnetraTalkingData Self
    {
        get
        {
            if (self == null)
                self = new velnetraTalkingData();
            return self;
        }
    }

    public void SetUserEvent(UserWant want, Player p, object data, string desc)
    {
        // For example, Game, uid 5, desc "in" and data 3 give "TalkingData Game uid=5 in 3".
        Debug.Log(string.Format("TalkingData {0} uid={1} {2} {3}", want, p.Uid, desc, data));
    }
}
