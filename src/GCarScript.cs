/*
 * Car controller that runs on each physics step. It reads the input axes and drives the rear wheel
 * colliders, brakes all four wheels while Jump is held, and steers the front pair. It then copies
 * every collider's pose to its visual wheel. Finally it mirrors the rear wheel rpm onto two hinge
 * motors and the front steer angle onto two configurable joints.
 */
using UnityEngine;
using UnityEngine.UI;

public class GCarScript : MonoBehaviour {
public WheelCollider[] frontCols;
public Transform[] datafront;
public WheelCollider[] backCols;
public Transform[] databack;
public Transform centerOfMass;
public float maxSpeed;
float sideSpeed = 25f;
public float brakeSpeed;
public float backcolTorque;
public float angle;
public float RPM;
	public HingeJoint LFC;
	public HingeJoint RFC;
	public HingeJoint LBC;
	public HingeJoint RBC;
	public ConfigurableJoint LFD;
	public ConfigurableJoint RFD;
	public Quaternion QV;
	public Vector3 vec;
	AudioSource sound;


void Start () {
	// centerOfMass is in the body's local space, but localPosition is relative to the marker's own
	// parent.
	GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;
}
void FixedUpdate () {
	// These are read before this step's inputs are applied, so they show the previous step's
	// values.
	angle = frontCols[0].steerAngle;
	RPM = backCols[1].rpm;
	float v = Input.GetAxis("Vertical");
	float h = Input.GetAxis("Horizontal");
	bool jump = Input.GetButton("Jump");
	// Torque scales with input; for example, v of 0.5 with maxSpeed 400 gives 200.
	backCols[0].motorTorque = v * maxSpeed;
	backCols[1].motorTorque = v * maxSpeed;
	backcolTorque = backCols[0].motorTorque;
	if(jump)
	{
		backCols[0].brakeTorque = brakeSpeed;
		backCols[1].brakeTorque = brakeSpeed;
		frontCols[0].brakeTorque = brakeSpeed;
		frontCols[1].brakeTorque = brakeSpeed;
	}
	else
	{
		backCols[0].brakeTorque = 0;
		backCols[1].brakeTorque = 0;
		frontCols[0].brakeTorque = 0;
		frontCols[1].brakeTorque = 0;
	}
	// Steering is negated: h of 1 gives -25 degrees.
	frontCols[0].steerAngle = -h * sideSpeed;
	frontCols[1].steerAngle = -h * sideSpeed;
	CollsToVisApply(frontCols[0], datafront[0]);
	CollsToVisApply(frontCols[1], datafront[1]);
	CollsToVisApply(backCols[0], databack[0]);
	CollsToVisApply(backCols[1], databack[1]);
	CollMotor(LBC);
	CollMotor(RBC);
	CollRot(LFD, frontCols[0]);
	// Both joints take frontCols[0]'s angle, which equals frontCols[1]'s because both get the same
	// value above.
	CollRot(RFD, frontCols[0]);
	}
public void CollsToVisApply(WheelCollider collider, Transform visualWheel) {
	Vector3 position;
	Quaternion rotation;
	collider.GetWorldPose(out position, out rotation);
	visualWheel.transform.position = position;
	visualWheel.transform.rotation = rotation;
}
public void CollMotor(HingeJoint hingemotor)
{
	JointMotor mot = hingemotor.motor;
	mot.force = 500;
	// The hinge target speed is the rpm times ten, so 30 rpm gives 300, with a fixed force of 500.
	mot.targetVelocity = RPM * 10;
	hingemotor.motor = mot;
	hingemotor.useMotor = true;
}
public void CollRot(ConfigurableJoint CJoint, WheelCollider WColl)
{
	QV = Quaternion.Euler(0,-WColl.steerAngle, 0);
	CJoint.targetRotation = QV;
}
}
