/*
 * The host's part of the start: the two scenes of the game built in code, in the plainest form that
 * lets the scripts run. No art: a material is empty and named for what it stands for, and every
 * button is a plain object with a Collider and an ObserverCollider.
 */
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Binds each builder to the name LoadScene takes; Program calls this before loading menu.
	/// AddScene replaces any builder already under that name.
	/// </summary>
	public static void Register()
	{
		Engine.AddScene("menu", BuildMenu);
		Engine.AddScene("gameplay", BuildGameplay);
	}

	/// <summary>
	/// Positions are local to parent because SetParent keeps local values when its second argument
	/// is false; a null parent makes a root object, and Engine.Load destroys root objects unless
	/// they are kept.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent?.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// A material that has only a name, which Program's show command prints as material=name.
	/// </summary>
	static Material Mat(string name) => new Material { name = name };

	/// <summary>
	/// Returns the Renderer so callers can reach its gameObject, as the end lights do.
	/// </summary>
	static Renderer Show(GameObject go, string material)
	{
		Renderer renderer = go.AddComponent<Renderer>();
		renderer.material = Mat(material);
		return renderer;
	}

	/// <summary>
	/// The TextMesh sits on a new child named name, not on parent itself.
	/// </summary>
	static TextMesh Text(string name, GameObject parent, string text = "")
	{
		TextMesh mesh = Make(name, parent).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	/// <summary>
	/// Engine.Touch needs an enabled Collider, and ObserverCollider turns OnMouseDown and OnMouseUp
	/// into TouchDown and TouchUp. Scripts tell buttons apart by object name (controls compares
	/// TouchCollider.name), so a name here must match the one a script tests; the button's material
	/// also takes that name.
	/// </summary>
	static ObserverCollider Button(string name, GameObject parent, float x = 0, float y = 0)
	{
		GameObject go = Make(name, parent, x, y);
		go.AddComponent<Collider>();
		Show(go, name);
		return go.AddComponent<ObserverCollider>();
	}

	// A popup starts hidden and flat; Show_PopUp scales it in.
	static GameObject Popup(string name)
	{
		// A root at z 5 with y scale 0, inactive, so Program reports its buttons as hidden until
		// something shows it.
		GameObject go = Make(name, null, 0, 0, 5, false);
		go.transform.localScale = new Vector3(1, 0, 1);
		return go;
	}

	static void BuildMenu()
	{
		// The menu's scripts hang on the camera; the first AudioSource becomes auButton and the
		// second auOpenDoor.
		GameObject cam = Make("MainCamera", null, 180, 42, 150);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		mainmenu menu = cam.AddComponent<mainmenu>();
		menu.auButton = cam.AddComponent<AudioSource>();
		menu.auOpenDoor = cam.AddComponent<AudioSource>();
		menu.goDirectionalLight = Make("DirectionalLight");
		menu.matsoundon = Mat("matsoundon");
		menu.matsoundoff = Mat("matsoundoff");

		GameObject menuUI = menu.goMenuUI = Make("MenuUI");
		ObserverCollider btnSound = Button("btnSound", menuUI, 6, 3);
		// The sound icon starts on matsoundon, one of the two materials given to the menu.
		Show(Make("img", btnSound.gameObject), "matsoundon");
		menu.trBtnSound = btnSound.transform;
		ObserverCollider btnMoreGames = Button("btnMoreGames", menuUI, 6, -3);
		Text("label", btnMoreGames.gameObject, "更多\n游戏");
		btnMoreGames.gameObject.AddComponent<Qudao>();
		menu.tmTotalScore = Text("tmTotalScore", menuUI);

		// Truck and level selection start inactive, so their buttons stay hidden and their
		// behaviours get no Awake until they are activated.
		GameObject truckUI = menu.goTruckSelUI = Make("TruckSelUI", null, 0, 0, 0, false);
		ObserverCollider btnGo = Button("btnGo", truckUI, 0, -4);
		menu.btnGo = btnGo.gameObject;
		menu.trBtnGo = btnGo.transform;
		menu.trBtnNext = Button("btnNext", truckUI, 6, 0).transform;
		menu.trBtnPrev = Button("btnPrev", truckUI, -6, 0).transform;
		menu.goTruckName = Make("tmTruckName", truckUI, 0, -20);
		menu.goTruckName.AddComponent<TextMesh>();
		menu.goUnlockTruckMsg = Make("tmUnlockTruckMsg", truckUI, -50, 6, 7);
		menu.goUnlockTruckMsg.AddComponent<TextMesh>();

		GameObject levelUI = menu.goLevelSelUI = Make("LevelSelUI", null, 0, 0, 0, false);
		menu.trBtnNextLevel = Button("btnNextLevel", levelUI, 8, 0).transform;
		menu.trBtnPrevLevel = Button("btnPrevLevel", levelUI, -8, 0).transform;
		// page1 sits 32 to the right of page0.
		menu.levelPages = new[] { Make("page0", levelUI), Make("page1", levelUI, 32) };
		menu.levelColliders = new ObserverCollider[CommonFunctions.totalLevels];
		menu.levels = new GameObject[CommonFunctions.totalLevels];
		for (int i = 0; i < CommonFunctions.totalLevels; i++)
		{
			// Fifteen buttons to a page in three rows of five: i / 15 picks the page, i % 5 * 3 -
			// 6 gives columns -6 to 6, and 2 - i % 15 / 5 * 2 gives rows 2, 0 and -2. For i = 22:
			// page1, column 2 gives x 0, and 7 / 5 = 1 gives y 0, named btnLevel23. With only two
			// pages, this holds only while totalLevels is at most 30.
			ObserverCollider level = Button("btnLevel" + (i + 1), menu.levelPages[i / 15], i % 5 * 3 - 6, 2 - i % 15 / 5 * 2);
			// Each level button carries a lock image and its number as tmLevel.
			Show(Make("lock", level.gameObject), "lock");
			Text("tmLevel", level.gameObject, (i + 1).ToString());
			menu.levelColliders[i] = level;
			menu.levels[i] = level.gameObject;
		}

		menu.goTrucksSel = new GameObject[CommonFunctions.totalPlayerTrucks];
		// Five garage depths, so this loop needs totalPlayerTrucks to be at most 5. Truck i stands
		// at garageZ[i] + 12 and its part at + 10; for i = 3 that is z 35.5 and 33.5.
		float[] garageZ = { -35, -17, 3, 23.5f, 42 };
		for (int i = 0; i < menu.goTrucksSel.Length; i++)
		{
			GameObject part = Make("part" + i, null, 0, 0, garageZ[i] + 10);
			// Three walls side by side, 0.3 apart, at height 3.22 in the part.
			Make("wall0", part, -0.3f, 3.22f);
			Make("wall1", part, 0, 3.22f);
			Make("wall2", part, 0.3f, 3.22f);
			menu.goTrucksSel[i] = Make("truck" + i, null, 0, 0, garageZ[i] + 12);
		}

		menu.popupLoading = Popup("popupLoading");
		menu.popupExit = Popup("popupExit");
		// popupAds is a plain active root, not made by Popup, so it is neither hidden nor
		// flattened.
		GameObject popupAds = Make("popupAds");
		// Order here: exit no, exit yes, then the two ads buttons.
		menu.popupColliders = new[] { Button("btnexitno", menu.popupExit, -2), Button("btnexityes", menu.popupExit, 2),
			Button("btnNoAdsOK", popupAds, -2), Button("btnShowAdsNo", popupAds, 2) };
		// Twelve menu buttons; five are made only here, and the rest reuse the ObserverColliders
		// made above. The level buttons are kept in levelColliders instead.
		menu.allColliders = new[] { Button("btnPlay", menuUI), btnSound, Button("btnLeaderboard", menuUI, 6, 0), btnMoreGames,
			menu.trBtnNext.GetComponent<ObserverCollider>(), menu.trBtnPrev.GetComponent<ObserverCollider>(), btnGo,
			Button("btnBackTruck", truckUI, -6, -4), Button("btnLock", truckUI, 0, 4),
			menu.trBtnNextLevel.GetComponent<ObserverCollider>(), menu.trBtnPrevLevel.GetComponent<ObserverCollider>(),
			Button("btnBackLevel", levelUI, -8, -4) };

		Make("DoNotDestroy").AddComponent<DoNotDestroyOnLoad>();
	}

	static void BuildGameplay()
	{
		// The GUI camera goes to SteeringControl and is not tagged MainCamera.
		Camera camGUI = Make("GUICamera", null, 0, 0, -10).AddComponent<Camera>();
		GameObject ui = Make("controlsUI");
		controls control = ui.AddComponent<controls>();
		// The wheel has a Renderer but no Collider, so Engine.Touch refuses it and Program's press
		// on it prints that it takes no touch.
		GameObject steering = Make("btnSteering", ui, -4, -2);
		steering.transform.localScale = new Vector3(2, 2, 0.1f);
		Show(steering, "steeringwheel");
		steering.AddComponent<SteeringControl>().camGUI = camGUI;
		GameObject allBtns = Make("allBtns", ui);
		// controls.setButton matches the first four names; btnGear is read only on release, when
		// it flips the gear.
		control.allColliders = new[] { Button("btnLeft", allBtns, -7, -3), Button("btnRight", allBtns, -5, -4),
			Button("btnAccelerate", allBtns, 7, -3), Button("btnBrake", allBtns, 5, -3), Button("btnGear", allBtns, 7, 0) };
		// Shows 00:00 until controls.Update writes the stopwatch time.
		control.dispTime = Text("tmTimer", ui, "00:00");
		control.auCollision = ui.AddComponent<AudioSource>();
		control.auEngine = ui.AddComponent<AudioSource>();

		GameObject script = Make("_scriptObject");
		gameplay game = script.AddComponent<gameplay>();
		game.auButton = script.AddComponent<AudioSource>();
		game.allBtns = allBtns;
		GameObject cam = Make("MainCamera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<SmoothFollow>();
		GameObject explosion = Make("explosion");

		// Trucks start inactive. Engine.Frame moves each active object with a Rigidbody by
		// velocity times fixedDeltaTime after every FixedUpdate, and a driven Wheel sets that
		// velocity.
		game.Trucks = new GameObject[CommonFunctions.totalPlayerTrucks];
		for (int i = 0; i < game.Trucks.Length; i++)
		{
			GameObject truck = game.Trucks[i] = Make("Player" + i, null, 0, 0, 0, false);
			truck.AddComponent<Collider>();
			truck.AddComponent<Rigidbody>();
			Car car = truck.AddComponent<Car>();
			car.maincam = cam;
			car.explosionPrefab = explosion;
			// The front wheels move last in a physics step, so their turn sets the truck's path.
			car.wheelBL = Make("wheelBL", truck, -1, 0, -2).AddComponent<Wheel>().transform;
			car.wheelBR = Make("wheelBR", truck, 1, 0, -2).AddComponent<Wheel>().transform;
			car.wheelFL = Make("wheelFL", truck, -1, 0, 2).AddComponent<Wheel>().transform;
			car.wheelFR = Make("wheelFR", truck, 1, 0, 2).AddComponent<Wheel>().transform;
			// A second Collider on a child, apart from the truck's own.
			Make("exitcollider", truck).AddComponent<Collider>();
		}

		game.levels = new GameObject[CommonFunctions.totalLevels];
		for (int i = 0; i < game.levels.Length; i++)
		{
			// Level i + 1 starts inactive at x = i * 100, so level2 is at 100. Its _startpos faces
			// +x after the 90 degree turn about y, and endpos is 50 ahead along x; Engine.Find
			// reaches them as "level1/_startpos".
			GameObject level = game.levels[i] = Make("level" + (i + 1), null, i * 100, 0, 0, false);
			Make("_startpos", level, 0, 0, 0).transform.localRotation = Quaternion.Euler(0, 90, 0);
			Make("endpos", level, 50, 0, 0);
		}
		game.levelprops_0to9 = Make("levelprops_0to9", null, 0, 0, 0, false);
		game.levelprops_10to19 = Make("levelprops_10to19", null, 0, 0, 0, false);
		game.levelprops_20to29 = Make("levelprops_20to29", null, 0, 0, 0, false);

		// Four train groups at z 30, 40, 50 and 60. The first engine car is train_enginecar and
		// the others are train_enginecar2 to train_enginecar4, each moving on X with value 40.
		GameObject[] trains = new GameObject[4];
		for (int i = 0; i < trains.Length; i++)
		{
			trains[i] = Make("trains" + (i + 1), null, 0, 0, 30 + i * 10);
			Train_Move train = Make(i == 0 ? "train_enginecar" : "train_enginecar" + (i + 1), trains[i]).AddComponent<Train_Move>();
			train.moveAxis = "X";
			train.Axis_Value = 40;
		}
		game.Train_obj = trains[0];
		game.Train_obj2 = trains[1];
		game.Train_obj3 = trains[2];
		game.Train_obj4 = trains[3];

		// Program's enter, exit and hit commands reach these through Engine.Contact: road has
		// GameOver, finish is tagged Finish, and obstacle is tagged Over.
		GameObject road = Make("road");
		road.AddComponent<Collider>();
		road.AddComponent<GameOver>();
		game.finishPos = Make("finish");
		game.finishPos.tag = "Finish";
		game.finishPos.AddComponent<Collider>();
		GameObject obstacle = Make("obstacle", null, 20, 0, 10);
		obstacle.tag = "Over";
		obstacle.AddComponent<Collider>();
		// rotaionAxis is the field's own name; the windmill turns on Y at 90.
		RotateObject windmill = Make("windmill", null, 10, 0, 20).AddComponent<RotateObject>();
		windmill.rotaionAxis = "Y";
		windmill.rotationSpeed = 90;
		Make("tmFPS").AddComponent<TextMesh>().gameObject.AddComponent<FPSCounter>();

		game.matLightRed = Mat("matLightRed");
		game.matLightGreen = Mat("matLightGreen");
		// All three end lights start on the green material.
		game.goEndLight1 = Show(Make("endLight1"), "matLightGreen").gameObject;
		game.goEndLight2 = Show(Make("endLight2"), "matLightGreen").gameObject;
		game.goEndLight3 = Show(Make("endLight3"), "matLightGreen").gameObject;

		game.popupLoading = Popup("popupLoading");
		game.popupLevelFailed = Popup("popupLevelFailed");
		game.popupLevelCleared = Popup("popupLevelCleared");
		game.popupUnlockTruck = Popup("popupUnlockTruck");
		game.popupGameEnd = Popup("popupGameEnd");
		// Both result popups get children with the same three names, so paths such as
		// popupLevelCleared/tmTime tell them apart.
		foreach (GameObject popup in new[] { game.popupLevelFailed, game.popupLevelCleared })
		{
			Text("tmTime", popup);
			Text("tmLevelScore", popup);
			Text("tmTotalScore", popup);
		}
		game.tmUnlockTruckMsg = Text("tmUnlockTruckMsg", game.popupUnlockTruck);
		// Ten buttons at their popup's origin, in this order: level cleared, level failed, game
		// end, then unlock truck. Each stays hidden while its popup is inactive.
		game.allColliders = new[] { "btnLCNext", "btnLCRestart", "btnLCHome", "btnLCLevels" }.Select(n => Button(n, game.popupLevelCleared))
			.Concat(new[] { "btnLFRestart", "btnLFHome", "btnLFLevels" }.Select(n => Button(n, game.popupLevelFailed)))
			.Concat(new[] { "btnGameEndHome", "btnGameEndLevels" }.Select(n => Button(n, game.popupGameEnd)))
			.Append(Button("btnUnlockTruckYes", game.popupUnlockTruck)).ToArray();

		Make("DoNotDestroy").AddComponent<DoNotDestroyOnLoad>();
	}
}
