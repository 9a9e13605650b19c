/*
 * Positions suspension and linkage parts every frame. HodorBack is moved to the LBW wheel
 * collider's pose and aimed at RBW. The damper pivots and the wheel clones first take their roots'
 * positions. Each pivot is then turned toward its target with LookAt. Positions are copied before
 * the LookAt calls, so each aim starts from where the part is this frame.
 */
using UnityEngine;

public class HodorSystem : MonoBehaviour {
	public WheelCollider LBW;
	public Transform RBW;
	public Transform HodorBack;

	public Transform mostPivot;
	public Transform mostTarget;

	public Transform LbalkaPivot;
	public Transform LbalkaTarget;

	public Transform RbalkaPivot;
	public Transform RbalkaTarget;

	public Transform LdempferRoot;
	public Transform LdempferPivot;
	public Transform LdempferTarget;

	public Transform RdempferRoot;
	public Transform RdempferPivot;
	public Transform RdempferTarget;

	public Transform HFLDPivot;
	public Transform HFLDTarget;
	public Transform HFLUPivot;
	public Transform HFLUTarget;
	public Transform HFRDPivot;
	public Transform HFRDTarget;
	public Transform HFRUPivot;
	public Transform HFRUTarget;

	public Transform LFW;
	public Transform LFWClone;
	public Transform RFW;
	public Transform RFWClone;

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		CopyTransform(LBW, HodorBack);
		HodorBack.transform.LookAt(RBW);
		mostPivot.transform.LookAt(mostTarget);
		LbalkaPivot.transform.LookAt(LbalkaTarget);
		RbalkaPivot.transform.LookAt(RbalkaTarget);
		// The damper pivots are moved before they are aimed below.
		CloneT(LdempferRoot, LdempferPivot);
		CloneT(RdempferRoot, RdempferPivot);
		LdempferPivot.transform.LookAt(LdempferTarget);
		RdempferPivot.transform.LookAt(RdempferTarget);
		CloneT(LFW, LFWClone);
		CloneT(RFW, RFWClone);
		HFLDPivot.transform.LookAt(HFLDTarget);
		HFLUPivot.transform.LookAt(HFLUTarget);
		HFRDPivot.transform.LookAt(HFRDTarget);
		HFRUPivot.transform.LookAt(HFRUTarget);

	}
	/// <summary>
	/// Only the position is applied; the LookAt that follows supplies the rotation.
	/// </summary>
	public void CopyTransform(WheelCollider iakor, Transform backOs)
	{
		Vector3 position;
		Quaternion rotation;
		iakor.GetWorldPose(out position, out rotation);
		backOs.transform.position = position;
	}
	/// <summary>
	/// Copies the position only; rotation and scale are left unchanged.
	/// </summary>
	public void CloneT (Transform cel, Transform clone)
	{
		clone.transform.position = cel.transform.position;
	}
}
