/*
 * Holds one uiUserEff per seat, hides them all at Start, and plays an item effect from one seat
 * toward another seat's transRec.
 */
using UnityEngine;

public class uiEffObj : MonoBehaviour {
    
    [SerializeField]
    private uiUserEff[] userArr;


    private static uiEffObj self = null;
    public static uiEffObj Self
    {
        get
        { 
            return self;
        }
    }

	// Use this for initialization
	void Start () {
        if (self == null)
            self = this;

        foreach (uiUserEff eff in userArr)
        {
            eff.Hide();
        }
	}

    public void ShowEff(int use_idx,int rec_idx,int itemid,int val)
    {
        UILabel lb = userArr[rec_idx].piaofen;
        // A nonzero val is written with its sign on the receiver's piaofen label (3 as "+3", -2 as
        // "-2"); for zero the label passed is null.
        if (val > 0)
        {
            lb.text = "+" + val.ToString();
        }
        else if (val < 0)
        {
            lb.text = val.ToString();
        }
        else
        {
            lb = null;
        }
        userArr[use_idx].Play(userArr[rec_idx].transRec, itemid,lb);
    }
}
