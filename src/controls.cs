/*
 * The driving controls on controlsUI. The buttons btnLeft, btnRight, btnAccelerate and btnBrake are
 * true while held, and btnGear switches between the forward and reverse gear. When the level starts
 * it gives SteeringSensitivity its default of 1 where it is missing, sets the forward gear,
 * initializes the steering wheel, starts the engine sound and the stopwatch; every frame the
 * elapsed time is shown as mm:ss until gameplay stops the stopwatch.
 */
using System;
using System.Diagnostics;
using UnityEngine;

public class controls : MonoBehaviour
{
	public ObserverCollider[] allColliders;

	public static bool isGearFwd = true;

	public static bool showLevelSelection;

	public bool isTurnLeft;

	public bool isTurnRight;

	public bool isAccelerate;

	public bool isBrake;

	public Stopwatch stopWatch = new Stopwatch();

	public TimeSpan tsTotalTime;

	public TextMesh dispTime;

	public AudioSource auCollision;

	public AudioSource auEngine;

	private void Awake()
	{
		if (!PlayerPrefs.HasKey("SteeringSensitivity"))
		{
			PlayerPrefs.SetFloat("SteeringSensitivity", 1f);
		}
		isGearFwd = true;
	}

	private void Start()
	{
		foreach (ObserverCollider observerCollider in allColliders)
		{
			observerCollider.TouchDown += processButtonsDown;
			observerCollider.TouchUp += processButtonsUp;
		}
		transform.Find("btnSteering").GetComponent<SteeringControl>().InitializeSteering();
		auEngine.Play();
		stopWatch.Start();
	}

	private void Update()
	{
		if (stopWatch.IsRunning)
		{
			tsTotalTime = stopWatch.Elapsed;
			dispTime.text = string.Format("{0:00}:{1:00}", (int)tsTotalTime.TotalMinutes, tsTotalTime.Seconds);
		}
	}

	public void AllSoundOFF()
	{
		auEngine.Stop();
	}

	public void processButtonsDown(ObserverTouch source)
	{
		setButton(source.TouchCollider.name, true);
	}

	public void processButtonsUp(ObserverTouch source)
	{
		string name = source.TouchCollider.name;
		if (name == "btnGear")
		{
			isGearFwd = !isGearFwd;
		}
		setButton(name, false);
	}

	private void setButton(string name, bool isHeld)
	{
		if (name == "btnLeft")
		{
			isTurnLeft = isHeld;
		}
		else if (name == "btnRight")
		{
			isTurnRight = isHeld;
		}
		else if (name == "btnAccelerate")
		{
			isAccelerate = isHeld;
		}
		else if (name == "btnBrake")
		{
			isBrake = isHeld;
		}
	}
}
