/*
 * Averages the per-frame rate over each updateInterval and writes the whole number to this
 * object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour {
	public float fps;
	float accum;
	int frames;
	float timeleft;
	public float updateInterval = 0.5f;

	void Start () {
		timeleft = updateInterval;
	}
	void Update () {
		timeleft -= Time.deltaTime;
		// The instant rate is scaled by the time scale; for example, 1 divided by 0.02 adds 50.
		accum += Time.timeScale / Time.deltaTime;
		frames++;
		if (timeleft <= 0)
		{
			fps = accum / frames;
			// The cast truncates, so 59.9 shows as 59.
			int rounded = (int)fps;
			string text = string.Format("{0:F0} Fps", rounded);
			GetComponent<Text>().text = text;
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
	}
}
