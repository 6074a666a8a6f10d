/*
 * Drives the menu scene with scripted input steps such as tap, wait, key, send and enter, which
 * Run takes from the GameTest base. It then checks the saved settings, the game dictionary, which
 * objects are active, labels, materials and camera positions. Tests that read first-run values
 * expect the menu to have just opened with no earlier saved data.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void M1_OpenMenu_SavesFirstRunDataAndShowsSoundScoreAndWalls()
	{
		// First-run defaults: GameControl is 0 and GameSound is 1. One level lock is read from
		// PlayerPrefs and one through the game dictionary, so both stores must hold the data.
		Assert.Equal(0, PlayerPrefs.GetInt("GameControl"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameSound"));
		Assert.Equal("no", PlayerPrefs.GetString("level0player4locked"));
		Assert.Equal("yes", CommonFunctions.getGameDictionaryData("level29player0locked"));
		Assert.Equal("matsoundon", Material("btnSound/img"));
		Assert.Equal("总 分\n0", Text("tmTotalScore"));
		// goWall is indexed as [part, wall], so the object part4/wall2 must be the one stored at
		// goWall[4, 2].
		Assert.Same(Find("part4/wall2"), mainmenu._instance.goWall[4, 2]);
	}

	[Fact]
	public void M1_MenuOpenedAgain_KeepsScoreSoundAndChosenTruck()
	{
		// The sound is turned off and then a level is finished with Player2. Back in the menu, the
		// total score of 2100 and the muted material must still be there, and the next level must
		// load with the same truck.
		Run("tap btnSound");
		Play(1, 2);
		Run("enter Player2 finish", "tap btnLCLevels", "wait 2.2");
		Assert.Equal("总 分\n2100", Text("tmTotalScore"));
		Assert.Equal("matsoundoff", Material("btnSound/img"));
		Run("tap btnLevel2", "wait 2.2");
		Assert.True(Active("Player2"));
		Assert.True(Active("level2"));
	}

	[Fact]
	public void M2_Sound_TogglesVolumeMaterialAndSetting()
	{
		// Tapping twice checks both directions. The volume, the button material and the saved
		// GameSound value must change together each time.
		Run("tap btnSound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("matsoundoff", Material("btnSound/img"));
		Assert.Equal(0, PlayerPrefs.GetInt("GameSound"));
		Run("tap btnSound");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("matsoundon", Material("btnSound/img"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameSound"));
	}

	[Fact]
	public void M3_Play_FliesToTheGarageAndNamesTheTruckAfterTwoSeconds()
	{
		// At 1.9 s the truck name is still empty, and by 2.5 s it is filled in. That gap fixes the
		// roughly two-second delay before the name appears.
		Run("tap btnPlay", "wait 1.9");
		Assert.Contains("Android: Move", log.ToString());
		Assert.Equal("", Text("tmTruckName"));
		Run("wait 0.6");
		// (0, 1.71, -35) is the camera spot for the first truck, so btnPrev must be hidden there
		// while btnNext stays visible.
		Near(new Vector3(0, 1.71f, -35), Position("MainCamera"));
		Assert.True(Active("TruckSelUI") && Active("DirectionalLight"));
		Assert.False(Active("MenuUI"));
		Assert.Equal("Ненси", Text("tmTruckName"));
		Assert.False(Active("btnPrev"));
		Assert.True(Active("btnNext"));
	}

	[Fact]
	public void M4_BrowseTrucks_OpensAndClosesDoorsAndMovesTheCamera()
	{
		ToTrucks();
		// Moving to truck 1 puts the camera at (0, 2.5, -17) and opens the part0 doors: wall0 x
		// goes to -0.5, wall1 y to -2.5 and wall2 x to 0.5. Going back closes them to -0.3, 3.22
		// and 0.3.
		Run("tap btnNext", "wait 2.5");
		Assert.Equal("Автомобильная тележка MT6300AC", Text("tmTruckName"));
		Near(new Vector3(0, 2.5f, -17), Position("MainCamera"));
		Near(new Vector3(-0.5f, -2.5f, 0.5f), new Vector3(Find("part0/wall0").transform.localPosition.x,
			Find("part0/wall1").transform.localPosition.y, Find("part0/wall2").transform.localPosition.x));
		Assert.True(Active("btnPrev") && Active("btnNext"));
		Run("tap btnPrev", "wait 2.5");
		Assert.Equal("Ненси", Text("tmTruckName"));
		Near(new Vector3(0, 1.71f, -35), Position("MainCamera"));
		Near(new Vector3(-0.3f, 3.22f, 0.3f), new Vector3(Find("part0/wall0").transform.localPosition.x,
			Find("part0/wall1").transform.localPosition.y, Find("part0/wall2").transform.localPosition.x));
	}

	[Fact]
	public void M4_TruckArrows_HideAtTheEnds_AndNothingMovesPastThem()
	{
		// On the last truck btnNext is hidden. A tap on it anyway only logs a message, and the
		// camera stays at z 42.
		ToTrucks(4);
		Assert.True(Active("btnPrev"));
		Assert.False(Active("btnNext"));
		Run("tap btnNext", "wait 2.5");
		Assert.Contains("btnNext is hidden", log.ToString());
		Near(new Vector3(0, 2.5f, 42), Position("MainCamera"));
		Assert.Equal("Погрузчик Винтула", Text("tmTruckName"));
		// Four taps of btnPrev reach truck 0. One more tap must not move the camera past z -35.
		for (int i = 0; i < 4; i++) Run("tap btnPrev", "wait 2.5");
		Assert.False(Active("btnPrev"));
		Run("tap btnPrev", "wait 2.5");
		Near(new Vector3(0, 1.71f, -35), Position("MainCamera"));
	}

	[Fact]
	public void M5_BackFromTrucks_ShowsTheMenuWithAllDoorsClosed()
	{
		ToTrucks(1);
		// Back returns the camera to the menu spot (180, 42, 150). Every one of the five parts
		// must have wall0 closed.
		Run("tap btnBackTruck", "wait 1.6");
		Assert.True(Active("MenuUI"));
		Assert.False(Active("TruckSelUI"));
		Assert.Equal(mainmenu.screenStatus.Menu, mainmenu.ScreenStatus);
		Near(new Vector3(180, 42, 150), Position("MainCamera"));
		for (int i = 0; i < 5; i++)
			Near(new Vector3(-0.3f, 3.22f, 0), Find("part" + i + "/wall0").transform.localPosition);
	}

	[Fact]
	public void M6_ChooseTruck_SavesItAndShowsLevelLocksForThatTruck()
	{
		// Button numbers run one above the key's level index. Unlocking level1 for player2 should
		// therefore unlock btnLevel2 only after truck 2 is chosen, two taps of btnNext from truck
		// 0.
		CommonFunctions.changeGameDictionary("level1player2locked", "no");
		ToLevels();
		Assert.True(Active("LevelSelUI"));
		Assert.True(Active("btnLevel1/tmLevel") && !Active("btnLevel1/lock"));
		Assert.True(Active("btnLevel2/lock") && !Active("btnLevel2/tmLevel"));
		Run("tap btnBackLevel", "wait 2.5", "tap btnNext", "wait 2.5", "tap btnNext", "wait 2.5", "tap btnGo", "wait 2");
		// The chosen truck is kept both in PlayerPrefs and in the static selectedCar.
		Assert.Equal(2, PlayerPrefs.GetInt("selectedcar"));
		Assert.Equal(2, mainmenu.selectedCar);
		Assert.True(Active("btnLevel2/tmLevel") && !Active("btnLevel2/lock"));
		Assert.True(Active("btnLevel3/lock"));
	}

	[Fact]
	public void M7_LevelPages_SlideAndSetTheArrows()
	{
		ToLevels();
		Assert.False(Active("btnPrevLevel"));
		// Level pages sit 32 units apart. Next slides page0 to -32 and page1 to 0, and with two
		// pages the next arrow then hides.
		Run("tap btnNextLevel", "wait 1");
		Assert.Equal(-32, Find("page0").transform.localPosition.x);
		Assert.Equal(0, Find("page1").transform.localPosition.x);
		Assert.True(Active("btnPrevLevel") && !Active("btnNextLevel"));
		Run("tap btnPrevLevel", "wait 1");
		Assert.Equal(0, Find("page0").transform.localPosition.x);
		Assert.Equal(32, Find("page1").transform.localPosition.x);
		Assert.True(Active("btnNextLevel") && !Active("btnPrevLevel"));
	}

	[Fact]
	public void M8_BackFromLevels_ShowsTheTruckSelectionAgain()
	{
		ToLevels(1);
		// Back from levels returns the camera to truck 1's spot with a yaw of 0, checked to two
		// decimals.
		Run("tap btnBackLevel", "wait 2.5");
		Assert.Equal(mainmenu.screenStatus.TruckSel, mainmenu.ScreenStatus);
		Assert.True(Active("TruckSelUI") && Active("btnPrev") && Active("btnNext"));
		Assert.False(Active("LevelSelUI"));
		Near(new Vector3(0, 2.5f, -17), Position("MainCamera"));
		Assert.Equal(0, Find("MainCamera").transform.eulerAngles.y, 2);
	}

	[Fact]
	public void M9_PickLevel_LoadsTheTappedLevelAfterTwoSeconds_NotALockedOne()
	{
		ToLevels();
		// btnLevel3 starts locked, so tapping it keeps the menu open with no loading popup.
		Run("tap btnLevel3", "wait 2.2");
		Assert.True(Application.loadedLevelName == "menu" && Active("LevelSelUI") && !Active("popupLoading"));
		Unlock(3);
		// Once unlocked, the loading popup shows by 1.9 s while the scene is still menu. By 2.1 s
		// gameplay has loaded, with the truck within 0.5 of the level's start position.
		Run("tap btnLevel3", "wait 1.9");
		Assert.True(Active("popupLoading"));
		Assert.Equal("menu", Application.loadedLevelName);
		Run("wait 0.2");
		Assert.Equal("gameplay", Application.loadedLevelName);
		Assert.True(Active("level3") && Active("Player0"));
		Near(Position("level3/_startpos"), Position("Player0"), 0.5f);
		// Picking another level afterwards must show only that level and hide the earlier one.
		Run("enter Player0 finish", "tap btnLCLevels", "wait 2.2", "tap btnLevel1", "wait 2.2");
		Assert.True(Active("level1"));
		Assert.False(Active("level3"));
	}

	[Fact]
	public void M10_Exit_PopupNoReturnsYesQuits()
	{
		ToTrucks();
		// Escape does nothing on the truck screen. On the menu it shows the exit popup and hides
		// MenuUI.
		Run("key Escape");
		Assert.False(Active("popupExit"));
		Run("tap btnBackTruck", "wait 1.6", "key Escape");
		Assert.True(Active("popupExit"));
		Assert.False(Active("MenuUI"));
		// The 0.3 s wait covers the popup's hide time measured in M17.
		Run("tap btnexitno", "wait 0.3");
		Assert.True(Active("MenuUI"));
		Assert.False(Active("popupExit"));
		Run("key Escape", "tap btnexityes");
		Assert.True(Engine.quit);
		Assert.Contains("Application.Quit", log.ToString());
	}

	[Fact]
	public void M11_SpaceKey_DeletesAllSavedSettings()
	{
		// Every setting key checked here must be gone after Space.
		Run("key Space");
		Assert.False(PlayerPrefs.HasKey("GameSound") || PlayerPrefs.HasKey("GameControl") || PlayerPrefs.HasKey("level0player0locked"));
	}

	[Fact]
	public void M12_AdPopupAnswers_TurnTheVolumeOnAndShowTheCurrentScreen()
	{
		// Sound is muted first, so the restored volume of 1 shows the ad answers ignore the saved
		// setting. The screen they reactivate follows ScreenStatus: MenuUI on the menu, and
		// LevelSelUI on levels with MenuUI still off.
		Run("tap btnSound");
		Find("MenuUI").SetActive(false);
		Run("tap btnNoAdsOK");
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Active("MenuUI"));
		ToLevels();
		AudioListener.volume = 0;
		Find("LevelSelUI").SetActive(false);
		Run("tap btnShowAdsNo");
		Assert.Equal(1, AudioListener.volume);
		Assert.True(Active("LevelSelUI"));
		Assert.False(Active("MenuUI"));
	}

	[Fact]
	public void M13_PrivacyAndCustomerService_CallTheActivity()
	{
		// Each button sends its own Android call: btnLeaderboard logs Yinsi and btnMoreGames logs
		// Kefu.
		Run("tap btnLeaderboard", "tap btnMoreGames");
		Assert.Contains("Android: Yinsi", log.ToString());
		Assert.Contains("Android: Kefu", log.ToString());
	}

	[Fact]
	public void M14_TruckLock_StoresTheTruckShown()
	{
		ToTrucks(1);
		// The index of the truck on show, here 1, goes into both storeId and the static
		// storecarindex, and the fetch flag is raised.
		Run("tap btnLock");
		Assert.Equal(1, mainmenu._instance.storeId);
		Assert.Equal(1, mainmenu.storecarindex);
		Assert.True(mainmenu._instance.isfetchdata);
	}

	[Fact]
	public void M15_ChannelLabel_AsksQuDaoAndRelabelsOnReward1Only()
	{
		// QuDao is requested at start. A reward of 2 leaves the default label, and only 1 changes
		// it.
		Assert.Contains("Android: QuDao", log.ToString());
		Run("send btnMoreGames QudaoReward 2");
		Assert.Equal("更多\n游戏", Text("btnMoreGames/label"));
		Run("send btnMoreGames QudaoReward 1");
		Assert.Equal("联系\n客服", Text("btnMoreGames/label"));
	}

	[Fact]
	public void M16_UnlockTruck_SavesItMovesTheMessageAndShowsGo()
	{
		ToTrucks();
		// The test sets up a locked truck with Go hidden and the message at the origin.
		// UnlockTruck must write "no" to both stores, slide the message to x -50 and show Go.
		CommonFunctions.changeGameDictionary("playertruck2locked", "yes");
		Find("btnGo").SetActive(false);
		Find("tmUnlockTruckMsg").SetActive(true);
		Find("tmUnlockTruckMsg").transform.localPosition = Vector3.zero;
		Run("send MainCamera UnlockTruck 2", "wait 0.6");
		Assert.Equal("no", CommonFunctions.getGameDictionaryData("playertruck2locked"));
		Assert.Equal("no", PlayerPrefs.GetString("playertruck2locked"));
		Assert.Equal(-50, Find("tmUnlockTruckMsg").transform.localPosition.x);
		Assert.True(Active("btnGo"));
	}

	[Fact]
	public void M17_PopUp_ScalesInThenOutAndIsDisabledAtTheEnd()
	{
		GameObject popup = Find("popupExit");
		// The popup scales in to y 1 within 0.3 s. Hiding keeps it active at 0.1 s, then by 0.3 s
		// it is disabled with y scale 0.
		mainmenu._instance.Show_PopUp(popup);
		Run("wait 0.3");
		Assert.True(popup.activeSelf);
		Assert.Equal(1, popup.transform.localScale.y);
		mainmenu._instance.Hide_PopUp(popup);
		Run("wait 0.1");
		Assert.True(popup.activeSelf);
		Run("wait 0.2");
		Assert.False(popup.activeSelf);
		Assert.Equal(0, popup.transform.localScale.y);
	}

	[Fact]
	public void M18_DoNotDestroyOnLoad_FirstOutlivesScenesSecondIsDestroyed()
	{
		// During gameplay two instances exist. After returning to the menu only the first remains,
		// so no later copy survives the scene loads.
		GameObject first = Find("DoNotDestroy");
		Play();
		Assert.True(first.activeInHierarchy);
		Assert.Equal(2, Engine.objects.Count(o => o.name == "DoNotDestroy"));
		Run("enter Player0 finish", "tap btnLCHome", "wait 1.1");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.Equal(new[] { first }, Engine.objects.Where(o => o.name == "DoNotDestroy"));
	}
}
