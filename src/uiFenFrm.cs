/*
 * Shows the end-of-hand settlement panel. Awake collects Majiang pieces from three containers.
 * Show activates the panel, fills each item when given a result and plays the transform tween
 * forward. With a result, the buttons stay hidden while playAni reveals the winning hand and each
 * seat's score steps in a fixed order, then it waits 7 s, calls G_SuanFenOver and closes the panel
 * if it is still open. Without a result, the previous contents are reopened with the buttons
 * visible at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class uiFenFrm : MonoBehaviour {

    private GameObject objSelf;
    private TweenTransform twAni;


    [SerializeField]
    private UILabel txtDijin;
    [SerializeField]
    private UILabel txtHuName;
    [SerializeField]
    private uiSfItem[] itemArr;

    [SerializeField]
    private GameObject btnClose;
    [SerializeField]
    private GameObject btnShared;
    void Awake()
    {
        objSelf = gameObject;
        twAni = GetComponent<TweenTransform>();
        // The tween is disabled so it does not play when the panel activates; Show enables it.
        twAni.enabled = false;


        int len;

        len = transBuhua.childCount;
        for (int i = 0; i < len; i++)
        {
            // Children are looked up by the names "0", "1" and so on, so list index i is the child
            // named i, and the names must cover 0 to childCount - 1.
            buhpai.Add(transBuhua.FindChild(i.ToString()).GetComponent<Majiang>());
        }

        len = transChipg.childCount;
        for (int i = 0; i < len; i++)
        {
            chipgpai.Add(transChipg.FindChild(i.ToString()).GetComponent<Majiang>());
        }

        len = transHands.childCount;

        for (int i = 0; i < len; i++)
        {
            handspai.Add(transHands.FindChild(i.ToString()).GetComponent<Majiang>());
        }

        objSelf.SetActive(false);
    }

    public void Hide()
    {
        twAni.PlayReverse();
        // onFinished is cleared so that only the deactivation callback runs; Show clears it again
        // so that a forward play does not deactivate the panel.
        twAni.onFinished.Clear();
        twAni.onFinished.Add(new EventDelegate(delegate() { hide(); }));
    }

    private void hide()
    {
        objSelf.SetActive(false);
    }

    [SerializeField]
    private Transform transChipg;
    [SerializeField]
    private Transform transBuhua;
    [SerializeField]
    private Transform transHands;
    private List<Majiang> handspai = new List<Majiang>();
    private List<Majiang> chipgpai = new List<Majiang>();
    private List<Majiang> buhpai = new List<Majiang>();

   
    public void Show(SuanfenRet ret)
    {
        objSelf.SetActive(true);
        if (ret != null)
        {
            txtDijin.text =GameRun.Self.currDeskData.DeskDijin.ToString();
            for (int i = 0; i < itemArr.Length; i++)
            {
                itemArr[i].Init(ret, i);
            }
        }

        twAni.ResetToBeginning();
        twAni.enabled = true;
        twAni.onFinished.Clear();
        twAni.PlayForward();
        if (ret != null)
        {
            btnClose.SetActive(false);
            btnShared.SetActive(false);
            // The coroutine runs on UIManage.Self, so it keeps going even if this panel is
            // deactivated by Hide; the activeSelf check at its end accounts for that.
            UIManage.Self.StartCoroutine(playAni(ret));
        }
        else
        {
            btnShared.SetActive(true);
            btnClose.SetActive(true);
        }
    }

    private IEnumerator playAni(SuanfenRet ret)
    {
        int i;
        // Exactly one winner shows that winner's hand; any other count, including zero, shows the
        // multi-winner name and hides every tile.
        if (ret.WinnerIndex.Count == 1)
        {
            txtHuName.text = ret.HuName;
            int len = handspai.Count;
            for (i = 0; i < len; i++)
            {

                // A positive entry is the tile value and anything else hides the slot; the hands
                // and cpg arrays must be at least as long as the piece lists.
                if (ret.hands[i] > 0)
                {
                    handspai[i].gameObject.SetActive(true);
                    handspai[i].PaiVal = ret.hands[i];
                }
                else
                    handspai[i].gameObject.SetActive(false);

            }

            len = chipgpai.Count;
            for (i = 0; i < len; i++)
            {
                if (ret.cpg[i] > 0)
                {
                    // The value 100 shows a face-down tile and leaves its value unchanged.
                    if (ret.cpg[i] == 100)
                    {
                        chipgpai[i].gameObject.SetActive(true);
                        chipgpai[i].TurnRound = true;
                    }
                    else
                    {
                        chipgpai[i].gameObject.SetActive(true);
                        chipgpai[i].PaiVal = ret.cpg[i];
                        chipgpai[i].TurnRound = false;
                    }
                    
                }
                else
                    chipgpai[i].gameObject.SetActive(false);

            }
        }
        else
        {
            txtHuName.text = GameString.cnString.Hu_DuoXiang;
            int len = handspai.Count;
            for (i = 0; i < len; i++)
            {
                handspai[i].gameObject.SetActive(false);
            }
            len = chipgpai.Count;
            for (i = 0; i < len; i++)
            {
                chipgpai[i].gameObject.SetActive(false);
            }
            len = buhpai.Count;
            for (i = 0; i < len; i++)
            {
                buhpai[i].gameObject.SetActive(false);
            }
        }
        float anitime = 0.2f;
        yield return new WaitForSeconds(0.5f);
        // Winners go first, with 0.2 s between each of their score steps; losers then get all
        // their steps at once, with 0.2 s between seats. Four seats are assumed, so itemArr needs
        // at least four entries.
        for (i = 0; i < 4; i++)
        {
            if (ret.WinnerIndex.Contains((byte)i))
            {
                itemArr[i].ShowPaixinfen(ret.jishu[i]);
                int j=0;
                while (j < ret.ani0[i].Count)
                {
                    itemArr[i].ShowItem(ret.ani0[i][j], ret.ani1[i][j], j, true);
                    yield return new WaitForSeconds(anitime);
                    j++;
                }
                // The doubling mark is shown only for a multiplier above 1.
                if (GameRun.Self.currDeskData.JiaBeiVal[i] > 1)
                {
                    itemArr[i].ShowJiabei(GameRun.Self.currDeskData.JiaBeiVal[i]);
                }
                itemArr[i].ShowChumen(ret.chumen[i]);
            }
        }

        for (i = 0; i < 4; i++)
        {
            if (!ret.WinnerIndex.Contains((byte)i))
            {
                itemArr[i].ShowPaixinfen(ret.jishu[i]);
                int j = 0;
                while (j < ret.ani0[i].Count)
                {
                    itemArr[i].ShowItem(ret.ani0[i][j], ret.ani1[i][j], j, false);
                    j++;
                }
                itemArr[i].ShowChumen(ret.chumen[i]);
                yield return new WaitForSeconds(anitime);
            }
        }

        for (i = 0; i < 4; i++)
        {
            if (ret.WinnerIndex.Contains((byte)i))
            {
                if (GameRun.Self.currDeskData.JiaBeiVal[i] > 1)
                {
                    itemArr[i].ShowJiabei(GameRun.Self.currDeskData.JiaBeiVal[i]);
                }
            }
        }

        for (i = 0; i < 4; i++)
        {
            if (ret.baohuIndex == i)
            {
                itemArr[i].ShowBaohu();
                yield return new WaitForSeconds(anitime);
            }
        }

        for (i = 0; i < 4; i++)
        {
            // A capped level is shown for each seat with a positive level, except the seat equal
            // to hujiabianhao.
            if (ret.fengdingLv[i] > 0 && ret.hujiabianhao != i)
            {
                itemArr[i].ShowFengding(ret.fengdingLv[i]);
                yield return new WaitForSeconds(anitime);
            }
        }
        
        for (i = 0; i < 4; i++)
        {

            // The final score appears for all four seats with no pause.
            itemArr[i].ShowDefen(ret.defenlong[i]);
        }

        for (i = 0; i < 4; i++)
        {
            if (ret.isdafei[i])
            {
                itemArr[i].ShowDafei();
                yield return new WaitForSeconds(anitime);
            }
        }

        btnClose.SetActive(true);
        btnShared.SetActive(true);
        yield return new WaitForSeconds(7f);
        GameRun.Self.G_SuanFenOver();
        // G_SuanFenOver runs in every case, but the panel closes only if the player has not
        // already closed it.
        if (objSelf.activeSelf)
        {
            sm_close_click();
        }
    }

    public void sm_close_click()
    {
        GameRun.Self.showPay();
        Hide();
    }

    public void sm_share_click()
    {
        // Sharing goes through uiBtnFunction's capture with the share flag set.
        uiBtnFunction.Self.sm_share_click();
    }
}
