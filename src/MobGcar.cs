/*
 * Drives a wheeled vehicle from touch input. In Update, a drag measured from where the touch began
 * sets steering and throttle. FixedUpdate turns these into WheelCollider torque and steer angles
 * and mirrors each collider pose onto its visual wheel. It also drives the hinge and configurable
 * joints from the rear wheel RPM and the front steer angle, and holding Jump brakes all four
 * wheels.
 */
using UnityEngine;

public class MobGcar : MonoBehaviour {

    public WheelCollider[] frontCols;
    public Transform[] datafront;
    public WheelCollider[] backCols;
    public Transform[] databack;
    public Transform centerOfMass;
    public float angle;
    public float RPM;
    public float backcolTorque;
    public HingeJoint LFC;
    public HingeJoint RFC;
    public HingeJoint LBC;
    public HingeJoint RBC;

    public ConfigurableJoint LFD;
    public ConfigurableJoint RFD;
    public Quaternion QV;
    public Vector3 vec;
    public float HaXis;
    public float VaXis;
    public float sens;
    public Vector2 touchZeropose;
    public Vector2 touchPose;
    AudioSource sound;
    public float maxSpeed;
    public float brakeSpeed;
    float sideSpeed = 25f;
	// Use this for initialization
	void Start () {
        GetComponent<Rigidbody>().centerOfMass = centerOfMass.localPosition;

    }

    void Update()
    {
        // Each axis is the drag offset times sens, and throttle is negated so that dragging up
        // gives positive torque; with no touch or more than one, both axes return to 0.
        if (Input.touchCount == 1)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Began)
            {
                touchZeropose = Input.GetTouch(0).position;
            }
            touchPose = Input.GetTouch(0).position;
            HaXis = touchZeropose.x - touchPose.x;
            VaXis = touchZeropose.y - touchPose.y;
            HaXis = HaXis * sens;
            VaXis = -VaXis * sens;
        }
        else
        {
            HaXis = 0;
            VaXis = 0;
        }
    }
	
	void FixedUpdate () {
        angle = frontCols[0].steerAngle;
        RPM = backCols[1].rpm;
 
        bool jump = Input.GetButton("Jump");

        backCols[0].motorTorque = VaXis * maxSpeed;
        backCols[1].motorTorque = VaXis * maxSpeed;
        backcolTorque = backCols[0].motorTorque;

        if (jump == true)
        {
            backCols[0].brakeTorque = brakeSpeed;
            backCols[1].brakeTorque = brakeSpeed;
            frontCols[0].brakeTorque = brakeSpeed;
            frontCols[1].brakeTorque = brakeSpeed;
        }
        else
        {
            backCols[0].brakeTorque = 0f;
            backCols[1].brakeTorque = 0f;
            frontCols[0].brakeTorque = 0f;
            frontCols[1].brakeTorque = 0f;
        }
        // Example: sens 0.1 and a 100-pixel drag right give HaXis = -10, so the steer angle is 10
        // * 25 * 0.02 = 5 degrees at a 0.02 s physics step.
        frontCols[0].steerAngle = -HaXis * sideSpeed * Time.deltaTime;
        frontCols[1].steerAngle = -HaXis * sideSpeed * Time.deltaTime;

        CollsToVisApply(frontCols[0], datafront[0]);
        CollsToVisApply(frontCols[1], datafront[1]);
        CollsToVisApply(backCols[0], databack[0]);
        CollsToVisApply(backCols[1], databack[1]);
        // Only the rear hinges get motors, and both driven joints follow the left front collider's
        // steer angle.
        CollMotor(LBC);
        CollMotor(RBC);
        CollRot(LFD, frontCols[0]);
        CollRot(RFD, frontCols[0]);
	}
    public void CollsToVisApply(WheelCollider collider, Transform visualWheel)
    {
        Vector3 pos;
        Quaternion rot;
        collider.GetWorldPose(out pos, out rot);
        visualWheel.transform.position = pos;
        visualWheel.transform.rotation = rot;
    }
    public void CollMotor(HingeJoint hingemotor)
    {
        JointMotor motor = hingemotor.motor;
        motor.force = 500.0f;
        // The target hinge speed is ten times the right rear wheel's RPM, with a motor force of
        // 500.
        motor.targetVelocity = 10.0f * RPM;
        hingemotor.motor = motor;
        hingemotor.useMotor = true;
    }
    public void CollRot(ConfigurableJoint CJoint, WheelCollider WColl)
    {
        // The steer angle is negated for the joint's target rotation.
        QV = Quaternion.Euler(0,-WColl.steerAngle, 0);
        CJoint.targetRotation = QV;
    }
}
