using UnityEngine;

/// <summary>
/// 把这个脚本附加到一个对象上来测量FPS。
/// </summary>
public class VelnetraShowFps : MonoBehaviour 
{
	/// <summary>
	/// delta time
	/// </summary>
	private float deltaTime;
	/// <summary>
	/// 计算次数
	/// </summary>
	private int count;
	/// <summary>
	/// The current curr fps.
	/// </summary>
	private string currFps = string.Empty;
	//fps 计时器
	private float AllTime = 0.5f;
	/// <summary>
	/// The current rect.
	/// </summary>
	private Rect curRect = new Rect(10, 350, 100, 50);
	
	private void OnGUI()
	{
		GUI.Label(curRect, currFps);
	}
	void Update()
	{		
		deltaTime += Time.deltaTime;
		count += 1;
		// Averages frames over each window longer than 0.5 s, so 31 frames in 0.52 s shows
		// "59.62".
		if (deltaTime > AllTime) 
		{
			//(总次数 / 总时间)
			currFps = (count/deltaTime ).ToString ("f2");
			deltaTime = 0;
			count =0;
		}
	}
}
