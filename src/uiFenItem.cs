/*
 * Shows a floating text that starts at the origin at full size and opacity, rises 100 units with
 * ease-in while fading out over 3 s, and hides its whole object when the move finishes.
 */
using UnityEngine;

public class uiFenItem : MonoBehaviour {

    [SerializeField]
    private UILabel lbTxt;

    

    private GameObject objlbtxt;
    private GameObject objSelf;
    void Awake()
    {
        objSelf = gameObject;
        objlbtxt = lbTxt.gameObject;
        Hide();
        
    }

    public void Show(string txt)
    {
        objSelf.SetActive(true);
        lbTxt.text = txt;
        Transform objlbtxttran = objlbtxt.transform;
        objlbtxttran.localPosition = Vector3.zero;
        objlbtxttran.localScale = new Vector3(1f, 1f, 1f);
        lbTxt.alpha = 1f;
        TweenPosition tp= TweenPosition.Begin(objlbtxt, 3f, new Vector3(0f, 100f, 0f));
        tp.method = UITweener.Method.EaseIn;
        TweenAlpha.Begin(objlbtxt, 3f, 0f);
        // The old callback is cleared so that only one Hide is queued per Show.
        tp.onFinished.Clear();
        tp.onFinished.Add(new EventDelegate(delegate() { Hide(); }));
    }

    public void Hide()
    {
        objSelf.SetActive(false);
    }
}
