/*
 * Drives a wheeled rigidbody on every physics step. It reads steering from buttons, tilt, an
 * on-screen wheel or the editor axis, depending on the saved GameControl setting. It then ramps
 * motorInput, integrates motorSpeed with acceleration, braking and drag, and pushes steering
 * rotations and speed into the four Wheel components. Awake links each Wheel back to this car and
 * finds the control scripts, and Start finds the gameplay script and marks which wheels are
 * driven. Reaching a Finish trigger either offers a truck unlock or clears the level, and hitting
 * an Over object plays the crash, explosion and failure path.
 */
using System.Collections;
using UnityEngine;

public class Car : MonoBehaviour
{
	public Transform wheelFL;

	public Transform wheelFR;

	public Transform wheelBL;

	public Transform wheelBR;

	public bool rearWheelSteering;

	public Vector3 centerOfMass;

	private Wheel scriptWheelFL;

	private Wheel scriptWheelFR;

	private Wheel scriptWheelBL;

	private Wheel scriptWheelBR;

	public bool frontWheelSteering = true;

	public bool frontWheelDrive = true;

	public bool rearWheelDrive = true;

	public float minSteeringAngle = 6f;

	public float maxSteeringAngle = 50f;

	public float highSpeed = 19f;

	public float motorMass = 1f;

	public float motorDrag = 1f;

	public float steeringInput;

	public float motorInput;

	public float maxAcceleration = 60f;

	public float maxMotorSpeed = 40f;

	public float minTorque = 35f;

	public float maxTorque = 45f;

	public float motorTorque;

	public float motorAccel;

	public float motorSpeed;

	public float maxReverseSpeed = 10f;

	public float steeringInputIncr = 1f;

	public float motorInputIncr = 0.01f;

	public float steeringAngle;

	private float breakSpeed = 7f;

	private bool isBreaking;

	public static bool isGameOver = false;

	private controls objControls;

	private SteeringControl objStrControl;

	private gameplay objGamePlay;

	public GameObject maincam;

	public GameObject explosionPrefab;

	private int TruckUnlockValue;

	private mainmenu objMenu;

	private void Awake()
	{
		// Each wheel Transform must carry a Wheel component, and the back-reference set below
		// gives every Wheel access to this car.
		scriptWheelFL = wheelFL.GetComponent<Wheel>();
		scriptWheelFR = wheelFR.GetComponent<Wheel>();
		scriptWheelBL = wheelBL.GetComponent<Wheel>();
		scriptWheelBR = wheelBR.GetComponent<Wheel>();
		scriptWheelFL.car = this;
		scriptWheelFR.car = this;
		scriptWheelBL.car = this;
		scriptWheelBR.car = this;
		// GameObject.Find returns null when the named object is absent, so these lines throw
		// unless controlsUI and its btnSteering child exist in the scene.
		objControls = GameObject.Find("controlsUI").GetComponent<controls>();
		objStrControl = GameObject.Find("controlsUI/btnSteering").GetComponent<SteeringControl>();
	}

	private void Start()
	{
		objGamePlay = GameObject.Find("_scriptObject").GetComponent<gameplay>();
		GetComponent<Rigidbody>().centerOfMass = centerOfMass;
		if (frontWheelDrive)
		{
			scriptWheelFL.driven = scriptWheelFR.driven = true;
		}
		if (rearWheelDrive)
		{
			scriptWheelBL.driven = scriptWheelBR.driven = true;
		}
	}

	private void LateUpdate()
	{
	}

	private void FixedUpdate()
	{
		// Pausing or stopping freezes all input and motor integration, and the wheels keep
		// whatever speed they were last given.
		if (gameplay.isPaused || gameplay.isGameStopped)
		{
			return;
		}
		// In the macOS editor only the wheel mode (2) is honoured, and any other setting falls
		// back to the keyboard Horizontal axis.
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			if (PlayerPrefs.GetInt("GameControl") == 2)
			{
				steeringInput = -(objStrControl.wheelAngle / 100f) * (PlayerPrefs.GetFloat("SteeringSensitivity") * 0.5f);
			}
			else
			{
				steeringInput = Input.GetAxis("Horizontal");
			}
		}
		else if (PlayerPrefs.GetInt("GameControl") == 0)
		{
			if (objControls.isTurnLeft)
			{
				// The bound is checked before adding, so steeringInput can pass -1 slightly;
				// releasing the button eases it back toward zero at the same rate.
				if (steeringInput >= -1f)
				{
					steeringInput += Time.deltaTime * -steeringInputIncr * PlayerPrefs.GetFloat("SteeringSensitivity");
				}
			}
			else if (steeringInput < 0f)
			{
				steeringInput += Time.deltaTime * steeringInputIncr * PlayerPrefs.GetFloat("SteeringSensitivity");
			}
			if (objControls.isTurnRight)
			{
				if (steeringInput <= 1f)
				{
					steeringInput += Time.deltaTime * steeringInputIncr * PlayerPrefs.GetFloat("SteeringSensitivity");
				}
			}
			else if (steeringInput > 0f)
			{
				steeringInput += Time.deltaTime * -steeringInputIncr * PlayerPrefs.GetFloat("SteeringSensitivity");
			}
		}
		else if (PlayerPrefs.GetInt("GameControl") == 1)
		{
			// Tilt steering updates only while the normalized x tilt stays within ±0.5, and beyond
			// that steeringInput keeps its last value.
			if (Input.acceleration.normalized.x <= 0.5f && Input.acceleration.normalized.x >= -0.5f)
			{
				if (Input.deviceOrientation == DeviceOrientation.LandscapeRight || Screen.orientation == ScreenOrientation.LandscapeRight)
				{
					steeringInput = Input.acceleration.normalized.x * PlayerPrefs.GetFloat("SteeringSensitivity") * 0.5f;
				}
				else if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Screen.orientation == ScreenOrientation.LandscapeLeft)
				{
					steeringInput = Input.acceleration.normalized.x * PlayerPrefs.GetFloat("SteeringSensitivity") * 0.5f;
				}
			}
		}
		else if (PlayerPrefs.GetInt("GameControl") == 2)
		{
			// The wheel's sign is flipped: a wheelAngle of 100 with sensitivity 1 gives
			// steeringInput -(100/100) × 0.25 = -0.25.
			steeringInput = -(objStrControl.wheelAngle / 100f) * (PlayerPrefs.GetFloat("SteeringSensitivity") * 0.25f);
		}
		// motorInput moves by motorInputIncr per step (0.01, so about 100 steps from 0 to 1),
		// toward +1 in forward gear or -1 in reverse. When not accelerating, motorInput drops to
		// zero and motorSpeed drifts toward zero, by 0.1 per step when positive and 0.05 when
		// negative.
		if (objControls.isAccelerate)
		{
			if (controls.isGearFwd && motorInput <= 1f)
			{
				motorInput += motorInputIncr;
			}
			else if (!controls.isGearFwd && motorInput > -1f)
			{
				motorInput -= motorInputIncr;
			}
		}
		else
		{
			motorInput = 0f;
			if (motorSpeed > 0f)
			{
				motorSpeed -= 0.1f;
			}
			else if (motorSpeed != 0f)
			{
				motorSpeed += 0.05f;
			}
		}
		// With the default increment, braking takes 0.15 per step off the magnitude of motorSpeed
		// and clamps at zero, so it never flips direction.
		if (objControls.isBrake)
		{
			if (motorSpeed > 0f)
			{
				motorSpeed -= motorInputIncr * 15f;
				if (motorSpeed < 0f)
				{
					motorSpeed = 0f;
				}
			}
			if (motorSpeed < 0f)
			{
				motorSpeed += motorInputIncr * 15f;
				if (motorSpeed > 0f)
				{
					motorSpeed = 0f;
				}
			}
		}
		// This uses the steeringAngle from the previous step, because it is recomputed further
		// down. Example: steeringInput 1 and steeringAngle 45 give direction (0.5, 0, 0.5), a
		// 45-degree yaw, and the rear wheels get the mirrored angle.
		if (frontWheelSteering)
		{
			wheelFL.localRotation = wheelFR.localRotation = Quaternion.LookRotation(new Vector3(steeringInput * (steeringAngle / 90f), 0f, 1f - Mathf.Abs(steeringInput * (steeringAngle / 90f))));
		}
		if (rearWheelSteering)
		{
			wheelBL.localRotation = wheelBR.localRotation = Quaternion.LookRotation(new Vector3(-steeringInput * (steeringAngle / 90f), 0f, 1f - Mathf.Abs(steeringInput * (steeringAngle / 90f))));
		}
		if (frontWheelDrive || rearWheelDrive)
		{
			// Mathf.Lerp clamps its fraction to 0..1, so reverse speeds give full torque and
			// acceleration. Example at motorSpeed 20 and motorInput 1: torque is Lerp(1.5, 1.167,
			// 0.5) = 1.33 and acceleration is Lerp(60, 0, 0.5) = 30. A motorInput below about 0.67
			// here is raised to the floor of 1, which keeps the drag division below defined.
			motorTorque = Mathf.Lerp(maxTorque / 30f, minTorque / 30f, motorSpeed / maxMotorSpeed) * Mathf.Abs(motorInput);
			if (motorTorque < 1f)
			{
				motorTorque = 1f;
			}
			motorAccel = Mathf.Lerp(maxAcceleration, 0f, motorSpeed / maxMotorSpeed);
			// Steering narrows as the body's real speed rises: at speed 9.5 with defaults,
			// Lerp(50, 6, 0.5) = 28 degrees.
			steeringAngle = Mathf.Lerp(maxSteeringAngle, minSteeringAngle, GetComponent<Rigidbody>().velocity.magnitude / highSpeed);
			// Acceleration and drag apply only while motorSpeed is strictly inside
			// (-maxReverseSpeed, maxMotorSpeed); outside that range only coasting and braking
			// change it.
			if (motorSpeed < maxMotorSpeed && motorSpeed > -maxReverseSpeed)
			{
				motorSpeed += motorInput * motorAccel / motorMass * Time.fixedDeltaTime;
			}
			if (frontWheelDrive)
			{
				// The wheels receive this step's speed before drag is taken off.
				scriptWheelFL.speed = scriptWheelFR.speed = motorSpeed;
			}
			if (rearWheelDrive)
			{
				scriptWheelBL.speed = scriptWheelBR.speed = motorSpeed;
			}
			if (motorSpeed < maxMotorSpeed && motorSpeed > -maxReverseSpeed)
			{
				// Drag example: speed 20, torque 1.33 and a step of 0.02 remove 20 × 1 / 1.33 ×
				// 0.02 = 0.3.
				motorSpeed += -motorSpeed * motorDrag / motorTorque * Time.fixedDeltaTime;
			}
		}
	}

	public void AddForceOnMotor(float force)
	{
		// An external push is divided by the current motorTorque, so the same force changes speed
		// less when torque is higher.
		motorSpeed += force / motorTorque;
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Finish")
		{
			// Only the selected truck (0 to 3) is checked, and it is offered as unlock index
			// selectedCar + 1. int.Parse throws if the stored unlock value is not an integer, and
			// the unlock branches do not check isGameStopped.
			if (PlayerPrefs.GetInt("totalscore") >= int.Parse(CommonFunctions.getGameDictionaryData("playertruck1unlockvalue")) && PlayerPrefs.GetString("playertruck1locked") == "yes" && mainmenu.selectedCar == 0)
			{
				objGamePlay.showUnlockTruck(1);
			}
			else if (PlayerPrefs.GetInt("totalscore") >= int.Parse(CommonFunctions.getGameDictionaryData("playertruck2unlockvalue")) && PlayerPrefs.GetString("playertruck2locked") == "yes" && mainmenu.selectedCar == 1)
			{
				objGamePlay.showUnlockTruck(2);
			}
			else if (PlayerPrefs.GetInt("totalscore") >= int.Parse(CommonFunctions.getGameDictionaryData("playertruck3unlockvalue")) && PlayerPrefs.GetString("playertruck3locked") == "yes" && mainmenu.selectedCar == 2)
			{
				objGamePlay.showUnlockTruck(3);
			}
			else if (PlayerPrefs.GetInt("totalscore") >= int.Parse(CommonFunctions.getGameDictionaryData("playertruck4unlockvalue")) && PlayerPrefs.GetString("playertruck4locked") == "yes" && mainmenu.selectedCar == 3)
			{
				objGamePlay.showUnlockTruck(4);
			}
			else if (!gameplay.isGameStopped)
			{
				objGamePlay.showLevelCleared();
			}
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (!gameplay.isGameStopped && collision.gameObject.tag == "Over")
		{
			objControls.auCollision.Play();
			objGamePlay.showLevelFailed();
			// The explosion spawns at the first contact point facing straight down, and the camera
			// moves to that point plus (1, 8, 2) with the same downward rotation.
			ContactPoint contactPoint = collision.contacts[0];
			Quaternion rotation = Quaternion.LookRotation(Vector3.down);
			Vector3 point = contactPoint.point;
			Instantiate(explosionPrefab, point, rotation);
			point.x++;
			point.y += 8f;
			point.z += 2f;
			maincam.transform.position = point;
			maincam.transform.rotation = rotation;
			// The coroutine is started by name, so the method must stay named cam; it calls
			// showLevelFailed a second time, three seconds after the immediate call above.
			StartCoroutine("cam");
		}
	}

	private IEnumerator cam()
	{
		yield return new WaitForSeconds(3f);
		objGamePlay.showLevelFailed();
	}
}
