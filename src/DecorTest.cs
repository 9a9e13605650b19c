/*
 * Edit-mode layout helper for child renderers. modpos stores each child's local position in a
 * Vector component. Each sp toggle pushes every child one step outward from Center, and back eases
 * them toward their stored defPos.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DecorTest : MonoBehaviour {
	public Transform Center;
	public bool sp;
	public bool back;
	public MeshRenderer[] tranS;
	public float speed;
	public float otstup = 300f;
	public bool modpos;
	float t = 1f;
	void Start () {
	}
	void Update () {
		if(Time.timeScale != 1)
		{
			// t is the inverse of the time scale; for example, 0.5 gives 2.
			t = 1 / Time.timeScale;
		}
		else{
			t = 1;
		}
		if(modpos)
		{
			tranS = gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer tr in tranS)
			{
				// tranS from this pass or from sp is the list back later walks.
				tr.gameObject.AddComponent<Vector>();
				tr.gameObject.GetComponent<Vector>().modPos = tr.gameObject.transform.localPosition;
			}
			modpos = false;
		}
		if (sp)
		{
			tranS = gameObject.GetComponentsInChildren<MeshRenderer>();
			foreach (MeshRenderer tr in tranS)
			{
				Vector3 nap = Center.position - tr.gameObject.transform.position;
				Ray r = new Ray(Center.position, -nap);
				// The ray starts at Center and passes through the piece; each toggle moves the
				// piece 10% of the way to the point otstup units out.
				tr.transform.position = Vector3.Lerp(tr.transform.position, r.GetPoint(otstup), 0.1f);
			}
			sp = false;
		}
		if(back)
		{
			foreach(MeshRenderer tr in tranS)
			{
				// While back is set, each piece closes 30% of the remaining gap per Update.
				tr.transform.localPosition = Vector3.Lerp(tr.transform.localPosition, tr.gameObject.GetComponent<Vector>().defPos, 0.3f);
			}
		}
	}
}
