/*
 * Sets up a level from the level and truck indices held in mainmenu, then handles its end. Awake
 * and Start activate the chosen level, truck, prop group and trains, place the truck at the
 * level's start point and the finish at its end point, and route every touch collider to the
 * button handlers. A finished run goes through showUnlockTruck or showLevelCleared, which scores
 * the run and adds it to a saved total, or through showLevelFailed. Each of these raises the
 * static isGameStopped flag. Popups grow and shrink through iTween scale tweens that ignore
 * timeScale. Once isLoading is set, every button handler ignores input until the next scene loads.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class gameplay : MonoBehaviour
{
	public static int selectedCar;

	public ObserverCollider[] allColliders;

	public GameObject[] Trucks;

	public GameObject[] levels;

	public GameObject[] delivery;

	public GameObject levelprops_0to9;

	public GameObject levelprops_10to19;

	public GameObject levelprops_20to29;

	public GameObject popupControls;

	public GameObject popupLoading;

	public GameObject popupLevelFailed;

	public GameObject popupLevelCleared;

	public GameObject allBtns;

	public GameObject popupUnlockTruck;

	public GameObject popupGameEnd;

	private controls objControls;

	/// <summary>
	/// These flags are static, so they outlive a scene load; Awake resets them each time this scene
	/// loads.
	/// </summary>
	public static bool isPaused;

	public static bool isGameStopped;

	public static bool isTruckUnlocked;

	public TextMesh tmUnlockTruckMsg;

	public AudioSource auButton;

	/// <summary>
	/// Set when a scene change starts, so a second tap cannot start another load.
	/// </summary>
	private bool isLoading;

	public TimeSpan tsTotalTime;

	private int reportScore;

	public GameObject finishPos;

	public GameObject finishPole;

	private GameObject end_cam;

	private Car objCar;

	private Vector3 StartPos = Vector3.zero;

	private int savemeAmount;

	public GameObject explosionPrefab;

	public GameObject Train_obj;

	public GameObject Train_obj2;

	public GameObject Train_obj3;

	public GameObject Train_obj4;

	private Train_Move objTrain;

	private Train_Move objTrain2;

	public GameObject goEndLight1;

	public GameObject goEndLight2;

	public GameObject goEndLight3;

	public Material matLightRed;

	public Material matLightGreen;

	private Transform myTransform;

	private bool myState;

	private void Awake()
	{
		isPaused = false;
		isGameStopped = false;
		isTruckUnlocked = false;
		isLoading = false;
		objControls = GameObject.Find("controlsUI").GetComponent<controls>();
		// levels is indexed by the selected level and Trucks by the selected car, so both indices
		// must be within their arrays.
		levels[mainmenu.selectedLevel].SetActive(true);
		Trucks[mainmenu.selectedCar].SetActive(true);
		objTrain = GameObject.Find("train_enginecar").GetComponent<Train_Move>();
		objTrain2 = GameObject.Find("train_enginecar2").GetComponent<Train_Move>();
		// timeScale persists across scene loads, so it is restored to normal speed here.
		Time.timeScale = 1f;
	}

	private void Start()
	{
		// A level index of 0–9 shows trains 3 and 4, 10–19 shows trains 1 and 2, and 20–29 shows
		// none; any other index activates no prop group and leaves the trains unchanged.
		if (mainmenu.selectedLevel >= 0 && mainmenu.selectedLevel <= 9)
		{
			levelprops_0to9.SetActive(true);
			Train_obj.SetActive(false);
			Train_obj2.SetActive(false);
			Train_obj3.SetActive(true);
			Train_obj4.SetActive(true);
		}
		else if (mainmenu.selectedLevel >= 10 && mainmenu.selectedLevel <= 19)
		{
			levelprops_10to19.SetActive(true);
			Train_obj.SetActive(true);
			Train_obj2.SetActive(true);
			Train_obj3.SetActive(false);
			Train_obj4.SetActive(false);
		}
		else if (mainmenu.selectedLevel >= 20 && mainmenu.selectedLevel <= 29)
		{
			levelprops_20to29.SetActive(true);
			Train_obj.SetActive(false);
			Train_obj2.SetActive(false);
			Train_obj3.SetActive(false);
			Train_obj4.SetActive(false);
		}
		foreach (ObserverCollider observerCollider in allColliders)
		{
			// Touch down gives only feedback; the action is chosen on touch up from the collider's
			// name.
			observerCollider.TouchDown += processButtonsDown;
			observerCollider.TouchUp += processButtonsUp;
		}
		objCar = GameObject.Find("Player" + mainmenu.selectedCar).GetComponent<Car>();
		// Scene objects are named from one, so selectedLevel 0 looks up "level1/_startpos".
		StartPos = GameObject.Find("level" + (mainmenu.selectedLevel + 1) + "/_startpos").transform.position;
		Trucks[mainmenu.selectedCar].transform.position = StartPos;
		Trucks[mainmenu.selectedCar].transform.rotation = GameObject.Find("level" + (mainmenu.selectedLevel + 1) + "/_startpos").transform.localRotation;
		SmoothFollow.target = Trucks[mainmenu.selectedCar].transform;
		GameObject endPos = GameObject.Find("level" + (mainmenu.selectedLevel + 1) + "/endpos");
		finishPos.transform.position = endPos.transform.position;
		finishPos.transform.rotation = endPos.transform.rotation;
	}

	private void animPunchScale(GameObject go, float scalevalue)
	{
		// Punches the x and y scale by the given amount over one second.
		iTween.PunchScale(go, iTween.Hash("x", scalevalue, "y", scalevalue, "easetype", iTween.EaseType.easeOutBack, "time", 1f));
	}

	private void Update()
	{
		if (!isLoading && !isPaused && !isGameStopped)
		{
		}
	}

	public void processButtonsDown(ObserverTouch source)
	{
		if (!isLoading)
		{
			animPunchScale(source.TouchCollider.gameObject, 0.5f);
			auButton.Play();
		}
	}

	public void processButtonsUp(ObserverTouch source)
	{
		if (isLoading)
		{
			return;
		}
		string name = source.TouchCollider.name;
		if (name == "btnLCNext")
		{
			// If this is not the last level, the index advances and the gameplay scene reloads,
			// and Awake reads the new index. With totalLevels 30, level 28 becomes 29; at level 29
			// the game-end popup shows instead.
			if (mainmenu.selectedLevel < CommonFunctions.totalLevels - 1)
			{
				isLoading = true;
				mainmenu.selectedLevel++;
				Hide_PopUp(popupLevelCleared);
				StartCoroutine("restartLevel");
			}
			else if (mainmenu.selectedLevel == CommonFunctions.totalLevels - 1)
			{
				Hide_PopUp(popupLevelCleared);
				popupGameEnd.SetActive(true);
				Show_PopUp(popupGameEnd);
			}
		}
		else if (name == "btnLCHome")
		{
			isLoading = true;
			Hide_PopUp(popupLevelCleared);
			StartCoroutine("showMenu");
		}
		else if (name == "btnLCRestart")
		{
			isLoading = true;
			Hide_PopUp(popupLevelCleared);
			StartCoroutine("restartLevel");
		}
		else if (name == "btnLCLevels")
		{
			isLoading = true;
			Hide_PopUp(popupLevelCleared);
			// Static flag on controls, set before the menu scene loads.
			controls.showLevelSelection = true;
			StartCoroutine("showMenu");
		}
		else if (name == "btnLFRestart")
		{
			isLoading = true;
			Hide_PopUp(popupLevelFailed);
			StartCoroutine("restartLevel");
		}
		else if (name == "btnLFLevels")
		{
			isLoading = true;
			controls.showLevelSelection = true;
			Hide_PopUp(popupLevelFailed);
			StartCoroutine("showMenu");
		}
		else if (name == "btnLFHome")
		{
			isLoading = true;
			Hide_PopUp(popupLevelFailed);
			StartCoroutine("showMenu");
		}
		else if (name == "btnGameEndHome")
		{
			Hide_PopUp(popupGameEnd);
			isLoading = true;
			// Loads the menu at once, without the loading popup or the delay used by showMenu.
			SceneManager.LoadScene("menu");
			Debug.Log("btnGameEndHome");
		}
		else if (name == "btnGameEndLevels")
		{
			Debug.Log("返回关卡");
			isLoading = true;
			controls.showLevelSelection = true;
			Hide_PopUp(popupGameEnd);
			showLoading();
			StartCoroutine("showMenu");
		}
		else if (name == "btnUnlockTruckYes")
		{
			auButton.Play();
			Hide_PopUp(popupUnlockTruck);
			// Accepting the unlock popup continues into the normal level-cleared flow.
			showLevelCleared();
		}
	}

	private IEnumerator showMenu()
	{
		showLoading();
		// Waits one second of scaled time while the loading popup grows.
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene("menu");
	}

	private IEnumerator restartLevel()
	{
		showLoading();
		yield return new WaitForSeconds(1f);
		SceneManager.LoadScene("gameplay");
	}

	private IEnumerator WaitForGameOver()
	{
		yield return new WaitForSeconds(2f);
		Show_PopUp(popupLevelFailed);
	}

	public void showLevelCleared()
	{
		// All three end lights switch to the red material.
		goEndLight1.GetComponent<Renderer>().material = matLightRed;
		goEndLight2.GetComponent<Renderer>().material = matLightRed;
		goEndLight3.GetComponent<Renderer>().material = matLightRed;
		isGameStopped = true;
		Debug.Log("胜利");
		ADController.instance.ShowChaPing();
		objControls.stopWatch.Stop();
		objControls.AllSoundOFF();
		// int.Parse throws if the stored time or score is not an integer.
		int levelTime = int.Parse(CommonFunctions.getGameDictionaryData("level" + mainmenu.selectedLevel + "time"));
		int levelScore = int.Parse(CommonFunctions.getGameDictionaryData("level" + mainmenu.selectedLevel + "score"));
		// Car indices 0–4 raise the time limit, and cars 1–4 also raise the base score; any other
		// car gets no bonus.
		if (mainmenu.selectedCar == 0)
		{
			levelTime += 2;
		}
		else if (mainmenu.selectedCar == 1)
		{
			levelTime += 4;
			levelScore += 100;
		}
		else if (mainmenu.selectedCar == 2)
		{
			levelTime += 6;
			levelScore += 200;
		}
		else if (mainmenu.selectedCar == 3)
		{
			levelTime += 8;
			levelScore += 400;
		}
		else if (mainmenu.selectedCar == 4)
		{
			levelTime += 10;
			levelScore += 800;
		}
		int score;
		// Example: car 1 on a level stored as 60 s and 500 points gives 64 s and 600. Finishing
		// under 55 s (64 minus 9) scores 1050, from 61 to 63 s scores 690, and 64 s or more scores
		// 600.
		if ((int)objControls.tsTotalTime.TotalSeconds >= levelTime)
		{
			score = levelScore;
		}
		else if ((int)objControls.tsTotalTime.TotalSeconds < levelTime - (int)(levelTime * 0.15f))
		{
			score = levelScore + (int)(levelScore * 0.75f);
		}
		else if ((int)objControls.tsTotalTime.TotalSeconds < levelTime - (int)(levelTime * 0.1f))
		{
			score = levelScore + (int)(levelScore * 0.65f);
		}
		else if ((int)objControls.tsTotalTime.TotalSeconds < levelTime - (int)(levelTime * 0.05f))
		{
			score = levelScore + (int)(levelScore * 0.55f);
		}
		else
		{
			score = levelScore + (int)(levelScore * 0.15f);
		}
		// The total builds up over every cleared level and is saved in PlayerPrefs; the first
		// clear creates the key.
		if (!PlayerPrefs.HasKey("totalscore"))
		{
			PlayerPrefs.SetInt("totalscore", score);
		}
		else
		{
			PlayerPrefs.SetInt("totalscore", PlayerPrefs.GetInt("totalscore") + score);
		}
		reportScore = PlayerPrefs.GetInt("totalscore");
		allBtns.SetActive(false);
		// Unlocks the current car for the next level when its key is "yes"; the last level has no
		// next level, so it is skipped.
		if (mainmenu.selectedLevel < CommonFunctions.totalLevels - 1 && CommonFunctions.getGameDictionaryData("level" + (mainmenu.selectedLevel + 1) + "player" + mainmenu.selectedCar + "locked") == "yes")
		{
			CommonFunctions.changeGameDictionary("level" + (mainmenu.selectedLevel + 1) + "player" + mainmenu.selectedCar + "locked", "no");
		}
		popupLevelCleared.SetActive(true);
		popupLevelCleared.transform.Find("tmTime").GetComponent<TextMesh>().text = "时间\n" + objControls.dispTime.text;
		popupLevelCleared.transform.Find("tmLevelScore").GetComponent<TextMesh>().text = "关卡 分数\n" + score;
		popupLevelCleared.transform.Find("tmTotalScore").GetComponent<TextMesh>().text = "总计 分数\n" + reportScore;
		// Grows the popup to full height after 0.5 s, then sends showAds to this object.
		iTween.ScaleTo(popupLevelCleared, iTween.Hash("y", 1, "delay", 0.5f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "oncomplete", "showAds", "oncompletetarget", gameObject));
	}

	public void showLevelFailed()
	{
		// This guard shows the popup only once, even if failure is triggered again; the level
		// score shows as 0 and the total is left unchanged.
		if (!isGameStopped)
		{
			isGameStopped = true;
			objControls.stopWatch.Stop();
			objControls.AllSoundOFF();
			allBtns.SetActive(false);
			popupLevelFailed.SetActive(true);
			Debug.Log("失败");
			ADController.instance.ShowChaPing();
			popupLevelFailed.transform.Find("tmTime").GetComponent<TextMesh>().text = "\n" + objControls.dispTime.text;
			popupLevelFailed.transform.Find("tmLevelScore").GetComponent<TextMesh>().text = "\n" + 0;
			popupLevelFailed.transform.Find("tmTotalScore").GetComponent<TextMesh>().text = "\n" + PlayerPrefs.GetInt("totalscore");
			// Waits 2 s, then grows the popup over 2.2 s.
			iTween.ScaleTo(popupLevelFailed, iTween.Hash("y", 1, "time", 2.2f, "delay", 2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "oncomplete", "showAds", "oncompletetarget", gameObject));
		}
	}

	public void showUnlockTruck(int trucknum)
	{
		if (isGameStopped)
		{
			return;
		}
		// Set before the unlock check, so later calls return at the first guard.
		isGameStopped = true;
		if (isTruckUnlocked)
		{
			return;
		}
		// An unlock shows its popup and holds back the level-cleared screen until
		// btnUnlockTruckYes is released; otherwise the level clears at once.
		if (CommonFunctions.getGameDictionaryData("playertruck" + trucknum + "locked") == "yes" && !isTruckUnlocked)
		{
			CommonFunctions.changeGameDictionary("playertruck" + trucknum + "locked", "no");
			tmUnlockTruckMsg.text = "Congratulations!\n\nYou have unlocked a new truck\n" + CommonFunctions.getGameDictionaryData("playertruck" + trucknum + "name");
			Show_PopUp(popupUnlockTruck);
		}
		else
		{
			showLevelCleared();
		}
	}

	public void Hide_PopUp(GameObject hide)
	{
		// Shrinks the popup to zero height in 0.2 s, then iTween calls doDisable by name with the
		// popup as its argument.
		iTween.ScaleTo(hide, iTween.Hash("y", 0, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "oncomplete", "doDisable", "oncompleteparams", hide, "oncompletetarget", gameObject));
	}

	/// <summary>
	/// Called by name from the iTween completion in Hide_PopUp, so renaming it breaks the hide.
	/// </summary>
	private void doDisable(GameObject go)
	{
		go.SetActive(false);
	}

	public void Show_PopUp(GameObject Show)
	{
		// The popup is activated before the tween so the tween can run on it.
		Show.SetActive(true);
		iTween.ScaleTo(Show, iTween.Hash("y", 1, "time", 1.0, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
	}

	public void showLoading()
	{
		popupLoading.SetActive(true);
		iTween.ScaleTo(popupLoading, iTween.Hash("y", 1, "time", 0.3, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
	}
}
