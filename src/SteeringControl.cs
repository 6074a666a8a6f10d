/*
 * Turns this object about its local Z axis as a steering wheel and keeps the result in wheelAngle.
 * InitializeSteering must run before LateUpdate, which uses trBtnSteering. It projects the
 * renderer's bounds through camGUI into a top-down screen rect and a bottom-up centre point.
 * LateUpdate uses the rect to detect a press on the wheel and the centre to measure how the
 * pointer swings around it. On the OSX editor the mouse drives the wheel; everywhere else a touch
 * that begins inside the rect does. When the wheel is released, it returns toward zero.
 */
using UnityEngine;

public class SteeringControl : MonoBehaviour {
	/// <summary>
	/// Degrees written to local Z every LateUpdate; while held it is clamped to plus or minus
	/// maximumAngle.
	/// </summary>
	public float wheelAngle = 0f;
	public float maximumAngle = 85f;
	public float wheelSize = 256f;
	public Vector2 deltaPivot = Vector2.zero;
	private Rect wheelPosition;
	private Vector2 wheelCenter;
	private float wheelTempAngle;
	public float wheelFreeSpeed = 200f;
	/// <summary>
	/// Starts true, but InitializeSteering resets it to false.
	/// </summary>
	private bool wheelBeingHeld = true;
	/// <summary>
	/// Finger followed in touch mode; set only when a touch grabs the wheel.
	/// </summary>
	private int touchId = -1;
	private Vector2 touchPosition = Vector2.zero;

	private Transform trBtnSteering;
	private Rect rectSteering;
	public Camera camGUI;

	private const int Size = 8;
	/// <summary>
	/// Static scratch buffers shared by every instance; each getBoundingRect call overwrites them.
	/// </summary>
	public static Vector3[] points = new Vector3[Size];
	public static Vector3[] pos = new Vector3[Size];

	/*
	 * set the initial position of the wheel
	 */
	public void InitializeSteering(){
		trBtnSteering = transform;

		wheelBeingHeld = false;

		rectSteering = getBoundingRect(trBtnSteering, camGUI);
		wheelPosition = rectSteering;
		// The rect uses top-down y, but Input positions are bottom-up, so y is flipped back; with
		// Screen.height 800, rect y 600 and height 100, the centre y is 150.
		wheelCenter = new Vector2(wheelPosition.x + (wheelPosition.width * .5f),
		                          Screen.height - wheelPosition.y - (wheelPosition.height * .5f));
		wheelAngle = 0;


	}



	// Use this for initialization
	void Start () {}
	
	
	void Update () {}

	void LateUpdate () {
			if (Application.platform==RuntimePlatform.OSXEditor) {//是编辑器平台
            if (wheelBeingHeld) {
                Vector2 mousePosition = Input.mousePosition;
                // Vector2.Angle is unsigned (0 to 180 from straight up), so the side of the centre
                // decides the sign below; moving from 30 to 40 degrees on the right subtracts 10.
                float angleDetected = Vector2.Angle (Vector2.up, mousePosition - wheelCenter);
                // Near the centre the direction jumps wildly, so within 20 pixels no turn is
                // applied.
                if (Vector2.Distance (mousePosition, wheelCenter) > 20f) {
                    if (mousePosition.x > wheelCenter.x) {
                        wheelAngle -= (angleDetected - wheelTempAngle);
                    } else {
                        wheelAngle += (angleDetected - wheelTempAngle);
                    }
                }
                if (wheelAngle > maximumAngle) {
                    wheelAngle = maximumAngle;
                } else if (wheelAngle < -maximumAngle) {
                    wheelAngle = -maximumAngle;
                }
                // Updated every frame, even inside the 20-pixel zone, so the next frame measures
                // only new movement.
                wheelTempAngle = angleDetected;
                if (Input.GetMouseButtonUp (0)) {
                    wheelBeingHeld = false;
                }
            } else {
                if (Input.GetMouseButtonDown (0)) {
                    // The mouse y is flipped to top-down to match wheelPosition.
                    if (wheelPosition.Contains (new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y))) {
                        wheelBeingHeld = true;
                        // Seeding the reference angle here keeps the first held frame from
                        // jumping.
                        wheelTempAngle = Vector2.Angle (Vector2.up, (Vector2)Input.mousePosition - wheelCenter);
                    }
                }
                if (!Mathf.Approximately (0f, wheelAngle)) {
                    float wheelSpeed = wheelFreeSpeed * Time.deltaTime;
                    // With wheelFreeSpeed 200 and deltaTime 0.02, the step is 4: an angle of 30
                    // becomes 26, while 3 snaps to 0 instead of overshooting.
                    if (Mathf.Abs (wheelSpeed) > Mathf.Abs (wheelAngle)) {
                        wheelAngle = 0f;
                        // Returning skips the rotation below for this frame; the next frame finds
                        // the angle at zero and applies it.
                        return;
                    } else {
                        if (wheelAngle > 0) {
                            wheelAngle -= wheelSpeed;
                        } else {
                            wheelAngle += wheelSpeed;
                        }
                    }
                }
            }
        }
        else{//触屏模式
	        if (wheelBeingHeld) {
	            // If the tracked finger is missing this frame, touchPosition keeps its last value,
	            // and the angle update still runs in the frame the finger lifts.
	            foreach (Touch touch in Input.touches) {
	                if (touch.fingerId == touchId) {
	                    touchPosition = touch.position;
	                    if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended) {
	                        wheelBeingHeld = false;
	                    }
	                }
	            }
	            float angleDetected = Vector2.Angle (Vector2.up, touchPosition - wheelCenter);
	            if (Vector2.Distance (touchPosition, wheelCenter) > 20f) {
	                if (touchPosition.x > wheelCenter.x) {
	                    wheelAngle -= (angleDetected - wheelTempAngle);
	                } else {
	                    wheelAngle += (angleDetected - wheelTempAngle);
	                }
	            }
	            if (wheelAngle > maximumAngle) {
	                wheelAngle = maximumAngle;
	            } else if (wheelAngle < -maximumAngle) {
	                wheelAngle = -maximumAngle;
	            }
	            wheelTempAngle = angleDetected;
	        } else {
	            foreach (Touch touch in Input.touches) {
                    Debug.Log ("000");
	                // If several touches begin inside the rect in the same frame, the last one
	                // becomes touchId.
	                if (touch.phase == TouchPhase.Began) {
						//touch 在方向盘的位置

						if (wheelPosition.Contains (new Vector2 (touch.position.x, Screen.height - touch.position.y))) {
							wheelBeingHeld = true;
							wheelTempAngle = Vector2.Angle (Vector2.up, touch.position - wheelCenter);
							touchId = touch.fingerId;

						}
	                }
	            }

	                if (!Mathf.Approximately (0f, wheelAngle)) {
	                    float wheelSpeed = wheelFreeSpeed * Time.deltaTime;
	                    if (Mathf.Abs (wheelSpeed) > Mathf.Abs (wheelAngle)) {
	                        wheelAngle = 0f;
	                        return;
	                    } else {
	                        if (wheelAngle > 0) {
	                            wheelAngle -= wheelSpeed;
	                        } else {
	                            wheelAngle += wheelSpeed;
	                        }
	                    }
	                }
	        }
		}
		// Runs for both input modes, except in the frame that snaps to zero.
		trBtnSteering.localRotation = Quaternion.Euler (0, 0, wheelAngle);
	}
	
	//因为转的是一个物体，所以直接就是获得一个容纳这个物体的矩形，而不用加入buffer参数
	public static Rect getBoundingRect(Transform obj, Camera cam) {
		// A zero buffer leaves the projected rect unchanged.
		return getBoundingRect (obj, cam, new Rect (0, 0, 0, 0));
	}
	//该方法算出物体在屏幕的位置信息
	public static Rect getBoundingRect(Transform obj, Camera cam, Rect buffer) {
		// obj must have a Renderer; the rect covers the eight corners of its world-space
		// axis-aligned bounds.
		Vector3 pivot = obj.GetComponent<Renderer> ().bounds.center;
		Vector3 ext = obj.GetComponent<Renderer> ().bounds.extents;
		
		pos [0] = new Vector3 (pivot.x - ext.x, pivot.y - ext.y, pivot.z - ext.z);//最外围八个顶点
		pos [1] = new Vector3 (pivot.x - ext.x, pivot.y - ext.y, pivot.z + ext.z);
		pos [2] = new Vector3 (pivot.x - ext.x, pivot.y + ext.y, pivot.z - ext.z);
		pos [3] = new Vector3 (pivot.x - ext.x, pivot.y + ext.y, pivot.z + ext.z);
		pos [4] = new Vector3 (pivot.x + ext.x, pivot.y - ext.y, pivot.z - ext.z);
		pos [5] = new Vector3 (pivot.x + ext.x, pivot.y - ext.y, pivot.z + ext.z);
		pos [6] = new Vector3 (pivot.x + ext.x, pivot.y + ext.y, pivot.z - ext.z);
		pos [7] = new Vector3 (pivot.x + ext.x, pivot.y + ext.y, pivot.z + ext.z);
		for (int i = 0; i < points.Length; i++) {
			points [i] = cam.WorldToScreenPoint (pos [i]);
			// Converted to top-down y so the rect works with Rect.Contains on flipped input.
			points [i].y = Screen.height - points [i].y;
		}
		//求屏幕坐标系下的最大的宽度和高度
		
		float minX, maxX;
		
		minX = maxX = points [0].x;
		
		float minY, maxY;
		
		minY = maxY = points [0].y;
		
		for (int i = 0; i < points.Length; i++) {
			if (points [i].x < minX) {
				minX = points [i].x;
			} else if (points [i].x > maxX) {
				maxX = points [i].x;
			}
			if (points [i].y < minY) {
				minY = points [i].y;
			} else if (points [i].y > maxY) {
				maxY = points [i].y;
			}
		}
		
		// buffer xMin and yMin move the top-left corner up and left; xMax and yMax are added to
		// the width and height.
		return new Rect (minX - buffer.xMin, minY - buffer.yMin, (maxX - minX) + buffer.xMax, (maxY - minY) + buffer.yMax);
	}
}
