using UnityEngine;

// This camera smoothes out rotation around the y-axis and height.
// Horizontal Distance to the target is always fixed.

// There are many different ways to smooth the rotation but doing it this way gives you a lot of control over how the camera behaves.

// For every of those smoothed values we calculate the wanted value and the current value.
// Then we smooth it using the Lerp function.
// Then we apply the smoothed values to the transform's position.

public class SmoothFollow : MonoBehaviour {


	public float targetHeight = 1.5f;
	public float distance = 10.0f;
	public float height = 3.0f;
	public float heightDamping = 4.0f;
	public float rotationDamping = 2.0f;
	public float turnFromInput = 45.0f;
	
	public static Transform target;
	private Vector3 camTrans;
	float xRotationAngle;
	private int selTruck;
	public static bool cam1, cam2;
	private float wantedRotationAngle;
	private float wantedHeight;
	private float currentRotationAngle;
	private float currentHeight;

	void Start()
	{
		cam1 = true;
		target = GameObject.Find("Player"+mainmenu.selectedCar.ToString()).transform;

        xRotationAngle = 23f;
		selTruck = mainmenu.selectedCar;
		switch(selTruck)
		{
		case 0: distance = 11f;height = 7f;break;
		case 1: distance = 10f;height = 6f;break;
			case 2: distance = 11.5f;height = 8f;break;
			case 3: distance = 12.5f;height = 9f;break;
			case 4: distance = 13.0f;height = 9f;break;
		}
	}

	
	void LateUpdate ()
	{
		wantedRotationAngle = target.eulerAngles.y;
		wantedHeight = target.position.y + height;
		
		currentRotationAngle = transform.eulerAngles.y;
		currentHeight = transform.position.y;
		
		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
		
		// Damp the height
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = target.position;
		transform.position -= currentRotation * Vector3.forward * distance;
		
        Vector3 tmpPosition = transform.position;
		// Set the height of the camera
		tmpPosition.y = currentHeight;
        transform.position = tmpPosition;
		
		// Always look at the target
		transform.LookAt (target);

		transform.localRotation = Quaternion.Euler (xRotationAngle, currentRotationAngle, 0);
	}

}
