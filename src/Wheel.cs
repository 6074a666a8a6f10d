/*
 * One wheel of a Car. Car links itself in car, marks the driven wheels and sets speed every physics
 * step; a driven wheel moves the truck by setting the car's Rigidbody velocity to the wheel's
 * forward direction times speed, so a turned front wheel turns the truck's path.
 */
using UnityEngine;

public class Wheel : MonoBehaviour
{
	public Car car;

	public bool driven;

	public float speed;

	private void FixedUpdate()
	{
		if (driven)
		{
			car.GetComponent<Rigidbody>().velocity = transform.forward * speed;
		}
	}
}
