using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the table camera's rig (a root object) between its views, zooms on a tile, and shakes on
/// kongs and wins. The camera under the rig keeps the spot fitted to the screen (InitByScreenSize),
/// so the views are offsets from the play view.
/// </summary>
public class CameraAni : MonoBehaviour {

    [SerializeField]
    private Transform transCamera;  // 适配屏幕的相机

    [SerializeField]
    private Transform transBegin;   // 开场视角
    [SerializeField]
    private Transform transNormal;  // 打牌视角
    [SerializeField]
    private Transform trans3D;      // 3D视角

    private bool open3D = false;
    private Vector3 backPos;
    private Quaternion backRot;

    private Transform playView
    {
        get { return open3D ? trans3D : transNormal; }
    }

    private void move(Vector3 pos, Quaternion rot, float time)
    {
        TweenPosition.Begin(gameObject, time, pos);
        TweenRotation.Begin(gameObject, time, rot);
    }

    // 从开场视角移到打牌视角
    public void Begin()
    {
        transform.position = transBegin.position;
        transform.rotation = transBegin.rotation;
        move(playView.position, playView.rotation, 1f);
    }

    /// <summary>
    /// The 3D button passes whether the 3D view was on before the click; the view switches.
    /// </summary>
    public void Open_Acc_Camera(bool val)
    {
        open3D = !val;
        move(playView.position, playView.rotation, 0.5f);
    }

    // 拉近看一张牌
    public void LaiziBegin(Transform target, float time)
    {
        backPos = transform.position;
        backRot = transform.rotation;
        move(backPos + (target.position - transCamera.position) * 0.6f, backRot, time);
    }

    // 回到打牌视角
    public void LaiziEnd(float time)
    {
        move(playView.position, playView.rotation, time);
    }

    // 回到拉近之前的位置
    public void LaiziEnd2(float time)
    {
        move(backPos, backRot, time);
    }

    public void Shake(PaiOper oper)
    {
        if ((oper >= PaiOper.OPER_MGANG && oper <= PaiOper.OPER_LAIZIG) || oper == PaiOper.OPER_HU)
        {
            StartCoroutine(shake());
        }
    }

    private IEnumerator shake()
    {
        Vector3 pos = transform.localPosition;
        for (float t = 0f; t < 0.3f; t += Time.deltaTime)
        {
            transform.localPosition = pos + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0f);
            yield return null;
        }
        transform.localPosition = pos;
    }
}
