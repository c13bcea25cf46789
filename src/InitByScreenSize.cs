/*
 * Once at start, sets the camera height and orthographic size by interpolating between two presets
 * according to the reference screen width, then disables itself.
 */
using UnityEngine;

public class InitByScreenSize : MonoBehaviour {

	void Start () {
		int orinW = UIFrmBase.normalScreenWidth;
		if (UIFrmBase.normalScreenHeight == 600)
			orinW = 640;
		//相机高度。
		float cameraY = 1.55f;
		//相机镜头大小
		float cameraOrt = 1.3f;
		float scalarVal = Mathf.InverseLerp(854, 640, orinW);

		cameraY = Mathf.Lerp (1.55f, 1.94f, scalarVal);
		cameraOrt = Mathf.Lerp (1.3f, 1.7f, scalarVal);
		
		transform.localPosition = new Vector3 (0, cameraY, -5);
		camera.orthographicSize = cameraOrt;
		enabled = false;
	}
}
