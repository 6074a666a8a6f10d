/*
 * Runs a three-screen front end (main menu, truck selection, level selection) by moving this
 * camera object with iTween and switching UI roots on and off. Awake loads saved sound and player
 * data, and can jump straight to level selection; Start routes touches from three collider groups
 * to handler pairs. A button handler sets ScreenStatus first and then starts a tween whose
 * oncomplete callback (gopos1, showNextVehicle, showPrevVehicle, showLights, showLevelSel) reads
 * ScreenStatus and carindex to pick the next move. isAnimat blocks input until a final callback or
 * ShowTruckName clears it, and isLoading blocks it while a popup or scene load is pending.
 */
using UnityEngine;
using System.Collections;

public class mainmenu : MonoBehaviour
{
	/// <summary>
	/// The current view, kept in the static ScreenStatus; gopos1, setNextPrevBtns and the popup
	/// handlers branch on it.
	/// </summary>
	public enum screenStatus
	{
		Menu,
		TruckSel,	
		LevelSel,
	}
	
	/// <summary>
	/// Start gives each of these three groups its own down/up handler pair; only the popup pair
	/// ignores isLoading, so the exit popup still answers while isLoading is set.
	/// </summary>
	public ObserverCollider[] allColliders;
	public ObserverCollider[] levelColliders;
	public ObserverCollider[] popupColliders;
	/// <summary>
	/// Static, so it keeps its value when the gameplay scene loads; SmoothFollow uses it to find
	/// the object named Player plus this number and to pick its distance and height.
	/// </summary>
	public static int selectedCar;
	public static int selectedLevel;
	public static int storecarindex;
	public GameObject[] goTrucksSel;
	public GameObject[] levels;
	public GameObject[] levelPages;
	private int currPage;
	private int nextPage;
	/// <summary>
	/// Truck shown in the selection view; it moves with Next/Prev and only becomes selectedCar when
	/// btnGo is pressed.
	/// </summary>
	private int carindex;
	public int storeId;
	//buttons
	public Transform trBtnNext;
	public Transform trBtnPrev;
	public Transform trBtnGo;
	public Transform trBtnNextLevel;
	public Transform trBtnPrevLevel;
	public Transform trBtnSound;


	//view portion
	public GameObject popupLoading;
	public GameObject goDirectionalLight;
	public GameObject popupExit;
	public AudioSource auButton;
	public AudioSource auOpenDoor;
	private bool isLoading;
	private bool blnSound;
	/// <summary>
	/// Camera stop for each truck, indexed by carindex; with five entries btnNext only advances
	/// while carindex is below 4.
	/// </summary>
	private float[] camposZ = new float[]{-35,-17,3,23.5f,42};
	private float[] camposY = new float[]{1.71f,2.5f,2.5f,2.5f,2.5f};
	/// <summary>
	/// Three door panels per truck, filled in Awake from the objects named part{i}/wall{j} for i
	/// below goTrucksSel.Length.
	/// </summary>
	public GameObject[,] goWall = new GameObject[CommonFunctions.totalPlayerTrucks,3];
	
	//Menu Section
	public GameObject goMenuUI;
	
	//Truck Section
	public GameObject goTruckSelUI;
	//Level Section
	public GameObject goLevelSelUI;

	public GameObject btnGo;
	public GameObject goUnlockTruckMsg;
	public GameObject goTruckName;
	public Material matsoundon;
	public Material matsoundoff;

	private int cash;
	private int carunlockbullet;
	private int tmscore;

	public TextMesh tmTotalScore;
	public TextMesh tmUnlockscore;
	public int totals;
	public int truckunlockscore;

	public int TruckUnlockValue;

	private TextMesh tmUnlockTruckMsg;
	public bool isfetchdata = false;

	public static screenStatus ScreenStatus;

	/// <summary>
	/// Set when a tween chain starts; while true every handler ignores presses.
	/// </summary>
	private bool isAnimat;
	public static mainmenu _instance = null;

	private int moregame = 0;
	
	private bool isUnlockDone;

	/// <summary>
	/// Sets time scale back to 1 so tweens that do not ignore time scale can run, and clears the
	/// gameplay pause flags.
	/// </summary>
	private void Awake() {
		
		_instance = this;
		
		Time.timeScale = 1;
		isLoading = false;
		gameplay.isPaused = false;
		gameplay.isGameStopped = false;
		
		//Basic Settings - Setting Level 1 to unlocked and Truck to the only unlocked truck
		//Using GameControl to check for first time playing
		
		if(!PlayerPrefs.HasKey("GameControl")){
			PlayerPrefs.SetInt("GameControl",0); //Game is just started
		}
		
		//for level and player truck locked or not
		if(!PlayerPrefs.HasKey("level0player0locked")){
			CommonFunctions.savePlayerData();
		}
		
		//get the Player data
		CommonFunctions.getPlayerData();
		
		//Get Sound
		if(!PlayerPrefs.HasKey("GameSound")){
			// Sound defaults to on the first time; the saved 1 or 0 then picks the listener volume
			// and the button material.
			PlayerPrefs.SetInt("GameSound",1);
		}
		blnSound = (PlayerPrefs.GetInt("GameSound") == 1)?true:false;
		if(blnSound) {
			AudioListener.volume = 1;
			trBtnSound.Find("img").GetComponent<Renderer>().material = matsoundon;
		}
		else{
			AudioListener.volume = 0;
			trBtnSound.Find("img").GetComponent<Renderer>().material = matsoundoff;
		}
		//Set Walls for Opening Doors
		for(int i=0;i<goTrucksSel.Length;i++) {
			for(int j=0;j<3;j++) {
				// The door panels are found by scene path, so each truck part must contain wall0,
				// wall1 and wall2.
				goWall[i,j] = GameObject.Find("part"+i+"/wall"+j).gameObject;
			}
		}

		// When returning from gameplay with this flag set, the flag is cleared so the next menu
		// load opens normally, and the camera goes straight to the level-select spot; showLevelSel
		// turns the UI on when the rotation ends.
		if(controls.showLevelSelection){
			ScreenStatus = screenStatus.LevelSel;
			controls.showLevelSelection = false;
			
			//Setting the Positions
			SetLevels();
			setNextPrevBtns(0);
			goTruckSelUI.SetActive(false);
			goMenuUI.SetActive(false);
			
			iTween.MoveTo(gameObject,iTween.Hash("x",286,"y",50.5, "z",226,"time",1,"easetype",iTween.EaseType.linear,"islocal",true,"ignoretimescale",true));
			iTween.RotateTo(gameObject,iTween.Hash("y",15,"time",1,"easetype",iTween.EaseType.linear,"islocal",true,"ignoretimescale",true,"oncomplete","showLevelSel","oncompletetarget",gameObject));
		}
		else{
			ScreenStatus = screenStatus.Menu;
		}
		
		// In Menu state this does nothing because neither branch of setNextPrevBtns matches; it
		// only acts on the level-select path.
		if(CommonFunctions.totalPlayerTrucks>1){
			setNextPrevBtns(0);
		}
	}

	void Start ()
	{
		
		// PlayerPrefs.GetInt gives 0 when no score has been saved.
		tmscore =PlayerPrefs.GetInt("totalscore");
		tmTotalScore.text = "总 分\n"+tmscore.ToString();

		foreach (ObserverCollider oc in allColliders) {
			oc.TouchDown += new ObserverColliderTouchEventHandler(processButtonsDown);
			oc.TouchUp += new ObserverColliderTouchEventHandler(processButtonsUp);
		}
		foreach (ObserverCollider oc in levelColliders) {
			oc.TouchDown += new ObserverColliderTouchEventHandler(processButtonsLevelDown);
			oc.TouchUp += new ObserverColliderTouchEventHandler(processButtonsLevelUp);
		}
		foreach (ObserverCollider oc in popupColliders) {
			oc.TouchDown += new ObserverColliderTouchEventHandler(processButtonsPopupDown);
			oc.TouchUp += new ObserverColliderTouchEventHandler(processButtonsPopupUp);
		}

		// Runs after Awake, so the SetLevels call made in Awake used the value selectedCar already
		// held in the static field.
		carindex = selectedCar = PlayerPrefs.GetInt("selectedcar");
  }

	void Update ()
	{
		// Only the main menu answers Escape: it hides the menu and opens the exit popup, and
		// setting isLoading keeps the main buttons dead until btnexitno clears it.
		if(Input.GetKey(KeyCode.Escape)) {
			if(ScreenStatus == screenStatus.Menu) {
				isLoading = true;
				goMenuUI.SetActive(false);
				Show_PopUp(popupExit);
			}
		}

		// Erases every saved key, including sound, selected truck and lock data; fields already
		// loaded in this scene keep their values.
		if (Input.GetKey(KeyCode.Space))
        {
            PlayerPrefs.DeleteAll();
        }
	}

	/// <summary>
	/// Press handlers only give feedback (punch scale and click); the action happens on release.
	/// </summary>
	public void processButtonsLevelDown(ObserverTouch source) {
		GameObject goLevel = source.TouchCollider.gameObject;
		if(!isLoading && !isAnimat) {
			animPunchScale(goLevel,0.5f);
			auButton.Play();
		}
	}
	
	public void processButtonsLevelUp(ObserverTouch source) {
		// The level number is the touched object's position in levels; a lock value of anything
		// other than yes counts as open.
		int level = System.Array.IndexOf(levels, source.TouchCollider.gameObject);
		if(!isLoading && !isAnimat && CommonFunctions.getGameDictionaryData("level"+level+"player"+selectedCar+"locked") != "yes") {
			isLoading = true;
			selectedLevel = level;
			Show_PopUp(popupLoading);
			goLevelSelUI.SetActive(false);
			Show_PopUp(popupLoading);

			// isLoading stays true, so no further input is taken while showGamePlay waits.
			StartCoroutine("showGamePlay");
		}
	}

	public void processButtonsPopupDown(ObserverTouch source) {
		GameObject goButton = source.TouchCollider.gameObject;
		if(!isAnimat){
			animPunchScale(goButton,0.5f);
			auButton.Play();
		}
	}
	
	/// <summary>
	/// Popup buttons check only isAnimat, since the popups themselves are shown with isLoading set.
	/// </summary>
	public void processButtonsPopupUp(ObserverTouch source) {
		string btnName = source.TouchCollider.name;
		if(!isAnimat){
			
			if(btnName == "btnexitno"){
				isLoading = false;
                goMenuUI.SetActive(true);
				Hide_PopUp(popupExit);
			}
			if(btnName == "btnexityes"){
				Hide_PopUp(popupExit);
				goMenuUI.SetActive(true);
				Application.Quit();
			}

			// Both ad-related answers put the volume back to 1 whatever blnSound holds, and bring
			// back the UI of the current screen; in TruckSel neither branch matches.
			if(btnName == "btnNoAdsOK"){
                AudioListener.volume = 1;
                if (ScreenStatus == screenStatus.LevelSel)
                {
					goLevelSelUI.SetActive(true);
                }
                else if (ScreenStatus == screenStatus.Menu)
                {
                    goMenuUI.SetActive(true);
                }
			}
			
			if(btnName == "btnShowAdsNo"){
				AudioListener.volume = 1;
                if (ScreenStatus == screenStatus.LevelSel)
                {
					goLevelSelUI.SetActive(true);
                }
                else if (ScreenStatus == screenStatus.Menu)
                {
                    goMenuUI.SetActive(true);
                }
			}
		}
	}

	public void processButtonsDown(ObserverTouch source) {
		GameObject goButton = source.TouchCollider.gameObject;
		if(!isLoading && !isAnimat) {
			animPunchScale(goButton,0.5f);
			auButton.Play();
		}
	}

	public void processButtonsUp(ObserverTouch source) {
		string btnName = source.TouchCollider.name;
		if(!isLoading  && !isAnimat) {
			// ScreenStatus is set before the tween so gopos1, called at its end, takes the
			// TruckSel branch; ShowTruckName or showLights later clears isAnimat.
			if(btnName == "btnPlay") {
				auOpenDoor.Play();
				Debug.Log("Play");
                ADController.instance.ShowChaPing();
				ScreenStatus = screenStatus.TruckSel;
				iTween.ScaleTo(goMenuUI,iTween.Hash("y",0,"x",0,"time",0.25,"easetype",iTween.EaseType.easeInBounce,"islocal",true,"delay",0.1f));
				isAnimat = true;
				carindex = selectedCar;
				setNextPrevBtns(carindex);
				SetLockedTrucks(carindex);
				StartCoroutine("ShowTruckName");
				iTween.MoveTo(gameObject,iTween.Hash("x",0,"y",3, "z",-60,"time",0.5f,"easetype",iTween.EaseType.linear,"islocal",true,"delay",0.3f,"oncomplete","gopos1","oncompletetarget",gameObject));
			}  else if (btnName == "btnSound") {
				// Flips sound and saves it, so Awake restores the same setting next time.
				if(blnSound){ 
					trBtnSound.Find("img").GetComponent<Renderer>().material = matsoundoff;
					blnSound = false;
					AudioListener.volume = 0;
					PlayerPrefs.SetInt("GameSound",0);
				} else {
                    AudioListener.volume = 1;
					blnSound = true;
					trBtnSound.Find("img").GetComponent<Renderer>().material = matsoundon;
					PlayerPrefs.SetInt("GameSound",1);
				}
            } else if (btnName == "btnLeaderboard") {
                // Calls the Android activity's Yinsi method through the UnityPlayer class.
                using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
                    {
                        obj_Activity.Call("Yinsi");
                    }
                }
				
            }else if(btnName == "btnNext") {
				// Opens the current truck's doors and raises the camera to y 8; carindex is raised
				// after the door tweens, so showNextVehicle reads the new index. From 1: doors of
				// truck 1 open, then the camera glides to z 3, y 2.5.
				isAnimat = true;
				if(carindex<(camposZ.Length-1)) {
					auOpenDoor.Play();
					iTween.MoveTo(goWall[carindex,0],iTween.Hash("x",-0.5,"easetype",iTween.EaseType.linear,"time",1,"islocal",true));
					iTween.MoveTo(goWall[carindex,1],iTween.Hash("y",-2.5,"easetype",iTween.EaseType.linear,"time",1,"islocal",true));
					iTween.MoveTo(goWall[carindex,2],iTween.Hash("x",0.5,"easetype",iTween.EaseType.linear,"time",1,"islocal",true));
					iTween.MoveTo(gameObject,iTween.Hash("y", 8,"time",1.2,"easetype",iTween.EaseType.linear,"islocal",true, "ignoretimescale",true,"oncomplete","showNextVehicle","oncompletetarget",gameObject));
					carindex++;
					iTween.MoveTo(goTruckName,iTween.Hash("y",-20,"easetype",iTween.EaseType.linear,"time",0.5f,"ignoretimescale",true,"islocal",true));
					iTween.MoveTo(goUnlockTruckMsg,iTween.Hash("x",-50,"easetype",iTween.EaseType.linear,"time",0.5f,"ignoretimescale",true,"islocal",true));
					iTween.ScaleTo(goTruckSelUI,iTween.Hash("y",60,"x",60,"time",0.25,"easetype",iTween.EaseType.easeInBounce,"islocal",true));
					goDirectionalLight.SetActive(false);
					StartCoroutine("ShowTruckName");
				}
			} else if(btnName == "btnPrev") {
				isAnimat = true;
				// carindex drops first, so the doors that close belong to the destination truck;
				// they go to the same closed positions as CloseAllDoors. From 2: z -17 at y 8,
				// then showPrevVehicle lowers to y 2.5.
				if(carindex>0) {
					auOpenDoor.Play();
					carindex--;
					iTween.MoveTo(goWall[carindex,0],iTween.Hash("x",-0.3,"easetype",iTween.EaseType.linear,"time",1,"islocal",true));
					iTween.MoveTo(goWall[carindex,1],iTween.Hash("y",3.22,"easetype",iTween.EaseType.linear,"time",1,"islocal",true));
					iTween.MoveTo(goWall[carindex,2],iTween.Hash("x",0.3,"easetype",iTween.EaseType.linear,"time",1,"islocal",true));
					iTween.MoveTo(gameObject,iTween.Hash("z",camposZ[carindex],"y", 8 , "time",1,"easetype",iTween.EaseType.linear,"islocal",true, "ignoretimescale",true,"oncomplete","showPrevVehicle","oncompletetarget",gameObject));
					goDirectionalLight.SetActive(false);
					iTween.MoveTo(goTruckName,iTween.Hash("y",-20,"easetype",iTween.EaseType.linear,"time",0.5f,"ignoretimescale",true,"islocal",true));
					iTween.MoveTo(goUnlockTruckMsg,iTween.Hash("x",-50,"easetype",iTween.EaseType.linear,"time",0.5f,"ignoretimescale",true,"islocal",true));
					iTween.ScaleTo(goTruckSelUI,iTween.Hash("y",60,"x",60,"time",0.25,"easetype",iTween.EaseType.easeInBounce,"islocal",true));
					StartCoroutine("ShowTruckName");
				}
			}else if(btnName == "btnBackTruck") {
				// With ScreenStatus back at Menu, gopos1 takes the camera to the menu spot and
				// closes all doors.
				isAnimat = true;
				auOpenDoor.Play();
				goDirectionalLight.SetActive(false);
				ScreenStatus = screenStatus.Menu;
				iTween.ScaleTo(goTruckSelUI,iTween.Hash("y",60,"x",60,"time",0.25,"easetype",iTween.EaseType.easeInBounce,"islocal",true));
				iTween.MoveTo(goTruckName,iTween.Hash("y",-20,"easetype",iTween.EaseType.linear,"time",0.5f,"ignoretimescale",true,"islocal",true));
				iTween.MoveTo(gameObject,iTween.Hash("x",0,"y",3, "z",-60,"time",0.5f,"easetype",iTween.EaseType.linear,"islocal",true,"oncomplete","gopos1","oncompletetarget",gameObject));
			}else if(btnName == "btnGo") {
				// selectedCar must be set before SetLevels, because the level lock keys include
				// the truck number.
				isAnimat = true;
				auOpenDoor.Play();
				selectedCar = carindex;
				PlayerPrefs.SetInt("selectedcar",selectedCar);
				ScreenStatus = screenStatus.LevelSel;
				SetLevels();
				setNextPrevBtns(0);
				goDirectionalLight.SetActive(false);
				iTween.ScaleTo(goTruckSelUI,iTween.Hash("y",20,"x",20,"time",0.25f,"easetype",iTween.EaseType.easeInBounce,"islocal",true));
				iTween.MoveTo(goTruckName,iTween.Hash("y",-20,"easetype",iTween.EaseType.linear,"time",0.5f,"ignoretimescale",true,"islocal",true));
				iTween.MoveTo(gameObject,iTween.Hash("x",0,"y",3, "z",-60,"time",0.5f,"easetype",iTween.EaseType.linear,"islocal",true,"oncomplete","gopos1","oncompletetarget",gameObject));
			}else if(btnName == "btnBackLevel") {
				// The camera returns through the (0, 3, -60) stop, and gopos1 then moves it to the
				// truck at carindex.
				isAnimat = true;
				auOpenDoor.Play();
				ScreenStatus = screenStatus.TruckSel;
				setNextPrevBtns(carindex);
				goLevelSelUI.SetActive(false);
				StartCoroutine("ShowTruckName");
				iTween.MoveTo(gameObject,iTween.Hash("x",0,"y",3, "z",-60,"time",1,"easetype",iTween.EaseType.linear,"islocal",true,"oncomplete","gopos1","oncompletetarget",gameObject));
				iTween.RotateTo(gameObject,iTween.Hash("y",0,"time",1,"easetype",iTween.EaseType.linear,"islocal",true));
			}else if(btnName == "btnNextLevel") {
				// Pages move by index: with nextPage 0, currPage becomes 0 and nextPage 1; page 0
				// slides to x -32 and showNextPage(1) brings page 1 to x 0.
				if(nextPage<(CommonFunctions.totalLevelPages-1)){
					currPage = nextPage;
					nextPage++;
				}
				iTween.MoveTo(levelPages[currPage],iTween.Hash("x",-32,"time",0.5,"islocal",true,"easetype",iTween.EaseType.easeInBack,"oncomplete","showNextPage","oncompleteparams",nextPage,"oncompletetarget",gameObject, "ignoretimescale",true));
			}else if(btnName == "btnPrevLevel") {
				Debug.Log("prev" + nextPage);
				// Mirror of btnNextLevel: the page at currPage slides right to x 32 and
				// showNextPage brings in the page at nextPage.
				if(nextPage>0){
					currPage = nextPage;
					nextPage--;
				}
				iTween.MoveTo(levelPages[currPage],iTween.Hash("x",32,"time",0.5,"islocal",true,"easetype",iTween.EaseType.easeInBack,"oncomplete","showNextPage","oncompleteparams",nextPage,"oncompletetarget",gameObject, "ignoretimescale",true));
			}else if(btnName == "btnMoreGames") {
				// Calls the Android activity's Kefu method through the UnityPlayer class.
				using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{	
						using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity")) 
						{		
							obj_Activity.Call ("Kefu");
						}
					}
			}
            else if (btnName == "btnLock")
            {
				// Records the shown truck in storeId and storecarindex and raises isfetchdata.
				storeId = carindex;
				storecarindex = storeId;
				Debug.Log("truck No == " +storeId+ "  storecarindex = " +storecarindex);
				isfetchdata = true;
			}
			else if (btnName == "btnRestore")
			{
			}
		}
	}

	/// <summary>
	/// Tween-based press effect shared by every press handler.
	/// </summary>
	private void animPunchScale(GameObject go,float scalevalue) {
		iTween.PunchScale(go,iTween.Hash("x",scalevalue,"y",scalevalue,"easetype",iTween.EaseType.easeOutBack,"time",1));
	}
	
	/// <summary>
	/// pgNo is a truck index on the truck screen and a page index on the level screen; in Menu
	/// nothing changes. With 5 trucks, 0 hides Prev, 4 hides Next, and 1 to 3 show both.
	/// </summary>
	private void setNextPrevBtns(int pgNo) {
		if(ScreenStatus == screenStatus.TruckSel) {
			if(pgNo == 0){
				trBtnPrev.gameObject.SetActive(false);
				trBtnNext.gameObject.SetActive(true);
			}
			else if(pgNo == (CommonFunctions.totalPlayerTrucks-1)){
				trBtnPrev.gameObject.SetActive(true);
				trBtnNext.gameObject.SetActive(false);
			}
			else {
				trBtnPrev.gameObject.SetActive(true);
				trBtnNext.gameObject.SetActive(true);
			}	
		} else if(ScreenStatus == screenStatus.LevelSel) {
			if(pgNo == 0){
				trBtnPrevLevel.gameObject.SetActive(false);
				trBtnNextLevel.gameObject.SetActive(true);
			}
			else if(pgNo == (CommonFunctions.totalLevelPages-1)){
				trBtnPrevLevel.gameObject.SetActive(true);
				trBtnNextLevel.gameObject.SetActive(false);
			}
			else {
				trBtnPrevLevel.gameObject.SetActive(true);
				trBtnNextLevel.gameObject.SetActive(true);
			}	
		}
	}

	/// <summary>
	/// Called once the camera has risen; goes to the new truck's stop, and showLights then turns
	/// the light on and clears isAnimat.
	/// </summary>
	private void showNextVehicle() {
        iTween.MoveTo(gameObject, iTween.Hash("z", camposZ[carindex], "y", camposY[carindex], "time", 1, "easetype", iTween.EaseType.linear, "islocal", true, "ignoretimescale", true, "oncomplete", "showLights", "oncompletetarget", gameObject));
		setNextPrevBtns(carindex);
		SetLockedTrucks(carindex);
	}
	
	/// <summary>
	/// The btnPrev tween already reached the new z, so only the height is lowered here.
	/// </summary>
	private void showPrevVehicle() {
		iTween.MoveTo(gameObject,iTween.Hash("y",camposY[carindex],"time",1,"easetype",iTween.EaseType.linear, "islocal",true, "ignoretimescale",true, "oncomplete","showLights","oncompletetarget",gameObject));
		setNextPrevBtns(carindex);
		SetLockedTrucks(carindex);
	}
	
	/// <summary>
	/// Ignores carNum: it always hides the unlock message, shows Go and parks the message at local
	/// x -50, the hidden spot used elsewhere.
	/// </summary>
	public void SetLockedTrucks(int carNum) {
		goUnlockTruckMsg.gameObject.SetActive(false);
		trBtnGo.gameObject.SetActive(true);
		goUnlockTruckMsg.transform.localPosition = new Vector3(-50,6,7);
	}
	
	/// <summary>
	/// The text uses carindex, not num; after one second the message slides in to local x 0.
	/// </summary>
	private IEnumerator ShowUnlockUI(int num) {
		goUnlockTruckMsg.GetComponent<TextMesh>().text = "UNLOCK THIS TRUCK WITH SCORE "+CommonFunctions.getGameDictionaryData("playertruck"+carindex.ToString()+"unlockvalue");
		yield return new WaitForSeconds(1f);
		iTween.MoveTo(goUnlockTruckMsg,iTween.Hash("x",0,"easetype",iTween.EaseType.linear,"time",0.25f,"ignoretimescale",true,"islocal",true));
	}
	
	/// <summary>
	/// The two-second wait lets the camera and door tweens finish; carindex is read after the wait,
	/// so the name matches the truck reached. Clearing isAnimat here can unlock input before
	/// showLights runs.
	/// </summary>
	private IEnumerator ShowTruckName() {
		yield return new WaitForSeconds(2);
		goTruckName.GetComponent<TextMesh>().text = CommonFunctions.getGameDictionaryData("playertruck"+carindex.ToString()+"name");
		storecarindex = carindex; // for locking truck
		iTween.MoveTo(goTruckName,iTween.Hash("y",-3.25f,"easetype",iTween.EaseType.linear,"time",0.5f,"ignoretimescale",true,"islocal",true));
		iTween.ScaleTo(goTruckSelUI,iTween.Hash("y",1,"x",1,"time",0.25,"easetype",iTween.EaseType.easeInBounce,"islocal",true));
		isAnimat = false;
	}
	
	private void showMenu() {
		goMenuUI.SetActive(true);
		isAnimat = false;
	}
	
	/// <summary>
	/// Two seconds let the loading popup show before the scene named gameplay is loaded.
	/// </summary>
	private IEnumerator showGamePlay() {
		yield return new WaitForSeconds(2);
		Application.LoadLevel("gameplay");
	}
	
	/// <summary>
	/// End of a truck move: brings the truck UI back if it was hidden and unlocks input.
	/// </summary>
	private void showLights() {
		if(goTruckSelUI.activeSelf == false) {
			goTruckSelUI.SetActive(true);
		}
		goDirectionalLight.SetActive(true);
		isAnimat = false;
	}
	
	/// <summary>
	/// End of the move into level selection.
	/// </summary>
	private void showLevelSel() {
		if(goLevelSelUI.activeSelf == false)
			goLevelSelUI.SetActive(true);
		isAnimat = false;
		
	}
	/// <summary>
	/// Marks the truck unlocked in the game dictionary, slides the unlock message off to x -50 and
	/// shows Go.
	/// </summary>
	public void UnlockTruck(string truckNo) {
		CommonFunctions.changeGameDictionary("playertruck"+truckNo+"locked","no");
		iTween.MoveTo(goUnlockTruckMsg,iTween.Hash("x",-50,"easetype",iTween.EaseType.linear,"time",0.5f,"ignoretimescale",true,"islocal",true));
		trBtnGo.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Puts every door panel back in its closed spot: x -0.3, 0 and 0.3, all at y 3.22.
	/// </summary>
	private void CloseAllDoors() {
		for(int i=0;i<goTrucksSel.Length;i++) {
			for(int j=0;j<3;j++) {
				if(j == 0) {
					goWall[i,j].transform.localPosition = new Vector3(-0.3f,3.22f,0);
				} else if(j == 1) {
					goWall[i,j].transform.localPosition = new Vector3(0,3.22f,0);
				} else if(j == 2) {
					goWall[i,j].transform.localPosition = new Vector3(0.3f,3.22f,0);
				}
			}
		}
	}
	/// <summary>
	/// Reached from the (0, 3, -60) stop; the branch follows the ScreenStatus the caller set before
	/// starting the tween.
	/// </summary>
	private void gopos1() {
		switch(ScreenStatus) {
		case screenStatus.Menu:
			goTruckSelUI.SetActive(false);
			goLevelSelUI.SetActive(false);
			iTween.MoveTo(gameObject,iTween.Hash("x",180,"y",42,"z",150,"time",1,"easetype",iTween.EaseType.linear,"islocal",true, "ignoretimescale",true,"oncomplete","showMenu","oncompletetarget",gameObject));
			CloseAllDoors();
			break;
		case screenStatus.TruckSel:		
			iTween.ScaleTo(goMenuUI,iTween.Hash("y",1,"x",1,"time",0.25,"easetype",iTween.EaseType.linear,"islocal",true));
			goMenuUI.SetActive(false);
			goLevelSelUI.SetActive(false);
			iTween.ScaleTo(goTruckSelUI,iTween.Hash("y",1,"x",1,"time",0.25,"easetype",iTween.EaseType.linear,"islocal",true));
			iTween.MoveTo(gameObject,iTween.Hash("x",0,"y",camposY[carindex], "z",camposZ[carindex],"time",1,"easetype",iTween.EaseType.linear,"oncomplete","showLights","oncompletetarget",gameObject));
			break;
		case screenStatus.LevelSel:
			iTween.ScaleTo(goTruckSelUI,iTween.Hash("y",1,"x",1,"time",0.25,"easetype",iTween.EaseType.linear,"islocal",true,"delay",0.1f));
			goTruckSelUI.SetActive(false);
			goMenuUI.SetActive(false);
			iTween.MoveTo(gameObject,iTween.Hash("x",286,"y",50.5, "z",226,"time",1,"easetype",iTween.EaseType.linear,"islocal",true,"ignoretimescale",true));
			iTween.RotateTo(gameObject,iTween.Hash("y",15,"time",1,"easetype",iTween.EaseType.linear,"islocal",true,"oncomplete","showLevelSel","oncompletetarget",gameObject));
			CloseAllDoors();
			break;
		}
	}
	
	/// <summary>
	/// pageNo comes from oncompleteparams, which holds the nextPage value at the time of the press.
	/// </summary>
	private void showNextPage(int pageNo) {
		iTween.MoveTo(levelPages[pageNo],iTween.Hash("x",0,"time",0.3,"easetype",iTween.EaseType.linear,"ignoretimescale",true));
		
		setNextPrevBtns(pageNo);
	}
	
	/// <summary>
	/// Also shows an ad through ADController, so one appears on each entry into level selection.
	/// Each of the first totalLevels entries in levels shows its lock icon when locked and its
	/// number otherwise.
	/// </summary>
	public void SetLevels() {
		Debug.Log("SetLevels on Nova");
		ADController.instance.ShowChaPing();
		for(int i=0;i<CommonFunctions.totalLevels;i++) {
			if(CommonFunctions.getGameDictionaryData("level"+i.ToString()+"player"+selectedCar.ToString()+"locked")=="yes") {
				levels[i].transform.Find("lock").gameObject.SetActive(true);
				levels[i].transform.Find("tmLevel").gameObject.SetActive(false);
			} else {
				levels[i].transform.Find("lock").gameObject.SetActive(false);
				levels[i].transform.Find("tmLevel").gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Collapses the popup's height in 0.2 s, then doDisable, with the popup passed as
	/// oncompleteparams, deactivates it.
	/// </summary>
	public void Hide_PopUp(GameObject hide)
	{
		iTween.ScaleTo(hide, iTween.Hash("y", 0, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "oncomplete", "doDisable", "oncompleteparams", hide, "oncompletetarget", gameObject ));

	}
	/// <summary>
	/// Activated before scaling so the growth is visible; ignoretimescale keeps popups moving
	/// whatever the time scale is.
	/// </summary>
	public void Show_PopUp(GameObject Show)
	{
		Show.SetActive(true);
		iTween.ScaleTo(Show, iTween.Hash("y", 1, "time", 0.2f, "easetype", iTween.EaseType.linear,"ignoretimescale",true));
	}
	private void doDisable(GameObject go)
	{
		go.SetActive(false);
	}

}
