/*
 * Animates a pair of dice labels. Play starts a coroutine that shows random faces every 0.1
 * seconds for the given time. It then shows the thrown values and, when autoHide is set, hides
 * both labels two seconds later.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Two dice: they roll for a while, then show the thrown values.
/// </summary>
public class CtrSaizi : MonoBehaviour {

    [SerializeField]
    private UILabel[] txtSaizi;     // 两个骰子

    void Awake()
    {
        show(false);
    }

    public void Play(byte d1, byte d2, float time, bool autoHide)
    {
        StartCoroutine(roll(d1, d2, time, autoHide));
    }

    private IEnumerator roll(byte d1, byte d2, float time, bool autoHide)
    {
        show(true);
        // Runs about time / 0.1 steps; a time of 0 or less skips straight to the final values.
        for (float t = 0f; t < time; t += 0.1f)
        {
            txtSaizi[0].text = Random.Range(1, 7).ToString();
            txtSaizi[1].text = Random.Range(1, 7).ToString();
            yield return new WaitForSeconds(0.1f);
        }
        txtSaizi[0].text = d1.ToString();
        txtSaizi[1].text = d2.ToString();
        // 发牌时还看得到点数
        if (autoHide)
        {
            yield return new WaitForSeconds(2f);
            show(false);
        }
    }

    private void show(bool val)
    {
        txtSaizi[0].gameObject.SetActive(val);
        txtSaizi[1].gameObject.SetActive(val);
    }
}
