/*
 * While start is set, moves from the start position to finPos over speed seconds. For example,
 * with speed 2, after one second TD is 0.5, halfway; sTime is clamped, so TD stops at 1.
 */
using UnityEngine;

public class LerpTest : MonoBehaviour {
	public Transform finPos;
	public Vector3 stPos;
	public float speed;
	public bool start;
	float sTime;
	public float put;
	public float TD;

	void Start () {
		stPos = transform.position;
	}
	void Update () {
		if (start)
		{
			sTime +=Time.deltaTime;
			if(sTime>=speed)
			{
				sTime = speed;
			}
		}
		TD = sTime / speed;
			transform.position = Vector3.Lerp(stPos, finPos.position, TD);
		
	}
}
