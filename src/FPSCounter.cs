/*
 * Measures frame rate by summing each frame's instantaneous rate and averaging the sum once per
 * update interval, then writing the result to this object's TextMesh.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public float updateInterval = 1f;

	private float accum;

	private float frames;

	private float timeleft;

	private float lastSample;

	private float fps = 15f;

	private int gotIntervals;

	private void Start()
	{
		timeleft = updateInterval;
		lastSample = Time.realtimeSinceStartup;
	}

	private float GetFPS()
	{
		return fps;
	}

	private bool HasFPS()
	{
		return gotIntervals > 2;
	}

	private void Update()
	{
		frames += 1f;
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		float interval = realtimeSinceStartup - lastSample;
		lastSample = realtimeSinceStartup;
		timeleft -= interval;
		accum += 1f / interval;
		if (timeleft <= 0f)
		{
			// Averaging per-frame rates: sixty frames of 1/60 s each give accum 3600 and frames
			// 60, so fps 60.
			fps = accum / frames;
			transform.GetComponent<TextMesh>().text = "FPS=" + fps.ToString("f2");
			timeleft = updateInterval;
			accum = 0f;
			frames = 0f;
			gotIntervals++;
		}
	}
}
