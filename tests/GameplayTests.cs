/*
 * Plays whole sessions of the game through GameTest: Play taps through the menus into a level with
 * a truck, Run feeds taps, presses, touches, trigger and collision events and waits, and the tests
 * read back objects, texts, materials, PlayerPrefs and the log. They cover starting a level,
 * driving and steering, each result and its score, the result popups' buttons, moving scenery, the
 * camera and the advert call.
 */
using System;
using UnityEngine;
using Xunit;

public class GameplayTests : GameTest
{
	[Fact]
	public void G1_StartLevel_PlacesTheChosenTruckLevelPropsTrainsFinishAndCamera()
	{
		Play(3, 2);
		Assert.True(Active("level3") && Active("Player2") && Active("levelprops_0to9") && Active("trains3") && Active("trains4"));
		Assert.False(Active("level1") || Active("Player0") || Active("trains1") || Active("trains2"));
		// The truck takes the start marker's local rotation as its world rotation, and the finish
		// is placed at the level's end marker.
		Assert.Equal(Find("level3/_startpos").transform.localRotation, Find("Player2").transform.rotation);
		Assert.Equal(Position("level3/endpos"), Position("finish"));
		Assert.Same(Find("Player2").transform, SmoothFollow.target);
	}

	[Fact]
	public void G1_LevelRanges_ChooseTheirPropsAndTrains()
	{
		Play(11);
		Assert.True(Active("levelprops_10to19") && Active("trains1") && Active("trains2"));
		Assert.False(Active("levelprops_0to9") || Active("trains3") || Active("trains4"));
		Unlock(21);
		// Finishing level 11 and going back to the level list reaches level 21, whose range uses
		// no train set at all.
		Run("enter Player0 finish", "tap btnLCLevels", "wait 2.2", "tap btnLevel21", "wait 2.2");
		Assert.True(Active("levelprops_20to29"));
		Assert.False(Active("trains1") || Active("trains2") || Active("trains3") || Active("trains4"));
	}

	[Fact]
	public void G2_Drive_AccelerateBrakeAndReverseMoveTheTruck_TimerCounts()
	{
		Play();
		Car car = Get<Car>("Player0");
		// RealTime is on for this wait alone, and its 1.1 s shows on tmTimer as 00:01 in minutes
		// and seconds.
		Program.RealTime = true;
		Run("press btnAccelerate", "wait 1.1");
		Program.RealTime = false;
		Assert.Equal("00:01", Text("tmTimer"));
		Assert.True(car.motorSpeed > 0 && Get<Wheel>("Player0/wheelBL").speed > 0);
		Assert.True(Position("Player0").x > 1);
		Run("release btnAccelerate", "press btnBrake", "wait 3");
		Assert.Equal(0, car.motorSpeed);
		float stopped = Position("Player0").x;
		Run("wait 0.5", "release btnBrake");
		Assert.Equal(stopped, Position("Player0").x);
		Run("tap btnGear", "press btnAccelerate", "wait 2");
		Assert.False(controls.isGearFwd);
		Assert.True(car.motorSpeed < 0 && Position("Player0").x < stopped - 1);
	}

	[Fact]
	public void G3_Steer_ButtonsTiltAndWheel_ScaledBySensitivity()
	{
		Play();
		Car car = Get<Car>("Player0");
		Run("press btnLeft", "wait 0.5");
		Assert.True(car.steeringInput < -0.4f);
		// A local y between 300 and 359 means the front-left wheel is turned left by up to 60
		// degrees.
		Assert.InRange(Find("Player0/wheelFL").transform.localEulerAngles.y, 300, 359);
		Run("release btnLeft", "wait 1");
		Assert.InRange(car.steeringInput, -0.03f, 0.03f);
		Assert.InRange(Mathf.DeltaAngle(0, Find("Player0/wheelFL").transform.localEulerAngles.y), -1, 1);
		PlayerPrefs.SetInt("GameControl", 1);
		PlayerPrefs.SetFloat("SteeringSensitivity", 2);
		Input.acceleration = new Vector3(0.3f, 0, -0.95393920f);
		Run("wait 0.1");
		Assert.Equal(0.3f, car.steeringInput, 3);
		Input.acceleration = new Vector3(1, 0, 0);
		Run("wait 0.1");
		Assert.Equal(0.3f, car.steeringInput, 3);
		PlayerPrefs.SetInt("GameControl", 2);
		// In steering-wheel mode this drag from (352, 266), 100 right and 50 down, is the same one
		// that turns the wheel to its limit of -85 in the next test.
		Run("touch 0 Began 352 266", "touch 0 Moved 452 216", "wait 0.02");
		Assert.Equal(0.425f, car.steeringInput, 3);
	}

	[Fact]
	public void G4_SteeringWheel_TurnsWithATouchOnIt_ClampedAt85_SpringsBack()
	{
		Play();
		SteeringControl wheel = Get<SteeringControl>("controlsUI/btnSteering");
		Run("touch 1 Began 900 600", "touch 1 Moved 1000 600");
		Assert.Equal(0, wheel.wheelAngle);
		Run("touch 0 Began 352 266", "touch 0 Moved 452 216");
		// The angle is held at the limit of -85, which the transform shows as 360 - 85 = 275
		// degrees about z.
		Assert.Equal(-85, wheel.wheelAngle);
		Assert.Equal(275, Find("controlsUI/btnSteering").transform.localEulerAngles.z, 1);
		Run("touch 0 Ended 452 216", "wait 0.1");
		// Once released, the wheel springs back 20 degrees in 0.1 s, from -85 to -65, which is 200
		// degrees per second; at that rate the remaining 65 degrees take 0.325 s, inside the next
		// 0.5 s wait.
		Assert.Equal(-65, wheel.wheelAngle, 1);
		Run("wait 0.5", "touch 2 Began 352 266", "touch 2 Moved 252 216");
		Assert.Equal(85, wheel.wheelAngle);
		Run("touch 2 Ended 252 216", "wait 0.6");
		// At 200 degrees per second, 85 degrees take 0.425 s, inside the 0.6 s waited.
		Assert.Equal(0, wheel.wheelAngle);
	}

	[Fact]
	public void G5_Finish_ClearsTheLevelAndUnlocksTheNextForThisTruckOnly()
	{
		Play();
		Run("enter Player0 finish");
		Assert.True(gameplay.isGameStopped && Active("popupLevelCleared"));
		Assert.False(Get<controls>("controlsUI").stopWatch.IsRunning || Get<controls>("controlsUI").auEngine.isPlaying);
		Assert.Equal("时间\n00:00", Text("popupLevelCleared/tmTime"));
		Assert.Equal("关卡 分数\n1750", Text("popupLevelCleared/tmLevelScore"));
		Assert.Equal("总计 分数\n1750", Text("popupLevelCleared/tmTotalScore"));
		Assert.Equal(1750, PlayerPrefs.GetInt("totalscore"));
		// Clearing level 1 with truck 0 sets level1player0locked to no, which opens level 2 for
		// that truck, while the same key for truck 1 stays yes.
		Assert.Equal("no", PlayerPrefs.GetString("level1player0locked"));
		Assert.Equal("yes", CommonFunctions.getGameDictionaryData("level1player1locked"));
		Assert.Equal("matLightRed", Material("endLight3"));
		Assert.False(Active("allBtns"));
		// The search covers only the log written after the gameplay scene was last loaded, so the
		// Android: Move line counts only if it came after that load.
		Assert.Contains("Android: Move", log.ToString().Substring(log.ToString().LastIndexOf("Scene: gameplay")));
	}

	[Fact]
	public void G5_Score_FasterUnderTheLevelTime_EarnsMore_WithTheTruckBonus_AddsUp()
	{
		// Level 1 with truck 4: 35 s and 1800 points; under 30 s +75%, 32 s +65%, 34 s +55%, else +15%.
		Play(1, 4);
		Run("enter Player4 finish");
		// The first finish comes at 0 s, which is under 30 s: 1800 × 1.75 = 3150.
		Assert.Equal("关卡 分数\n3150", Text("popupLevelCleared/tmLevelScore"));
		// 31 s is under 32: 1800 × 1.65 = 2970; 33 s is under 34: × 1.55 = 2790; 34 s only earns ×
		// 1.15 = 2070; 35 s, the full level time, earns the bare 1800.
		foreach ((int seconds, int score) in new[] { (31, 2970), (33, 2790), (34, 2070), (35, 1800) })
		{
			Run("tap btnLCRestart", "wait 1.1");
			controls control = Get<controls>("controlsUI");
			// Stopping the stopwatch and setting tsTotalTime fixes the time this run is scored
			// with.
			control.stopWatch.Stop();
			control.tsTotalTime = TimeSpan.FromSeconds(seconds);
			Run("enter Player4 finish");
			Assert.Equal("关卡 分数\n" + score, Text("popupLevelCleared/tmLevelScore"));
		}
		// 3150 + 2970 + 2790 + 2070 + 1800 = 12780, all five runs added up.
		Assert.Equal("总计 分数\n12780", Text("popupLevelCleared/tmTotalScore"));
	}

	[Fact]
	public void G6_FinishWithALockedTruckToUnlock_ShowsTheUnlockThenTheLevelCleared()
	{
		PlayerPrefs.SetString("playertruck1locked", "yes");
		CommonFunctions.getPlayerData();
		Play();
		Run("enter Player0 finish");
		Assert.True(Active("popupUnlockTruck"));
		Assert.False(Active("popupLevelCleared"));
		Assert.EndsWith("Автомобильная тележка MT6300AC", Text("tmUnlockTruckMsg"));
		Assert.Equal("no", PlayerPrefs.GetString("playertruck1locked"));
		Run("tap btnUnlockTruckYes", "wait 0.3");
		Assert.False(Active("popupUnlockTruck"));
		Assert.True(Active("popupLevelCleared"));
		Assert.Equal("关卡 分数\n1750", Text("popupLevelCleared/tmLevelScore"));
	}

	[Fact]
	public void G7_Crash_PlaysTheSoundFailsTheLevelExplodesAndMovesTheCamera()
	{
		Play();
		// The explosion is expected halfway between the truck and the obstacle, and the camera
		// offset by (1, 8, 2) from that point and pitched 90 degrees to look straight down.
		Vector3 point = (Position("Player0") + Position("obstacle")) * 0.5f;
		Run("hit Player0 obstacle");
		Assert.True(Get<controls>("controlsUI").auCollision.isPlaying);
		Assert.True(gameplay.isGameStopped && Active("popupLevelFailed"));
		Near(point, Position("explosion(Clone)"));
		Near(point + new Vector3(1, 8, 2), Position("MainCamera"));
		Near(new Vector3(90, 0, 0), Find("MainCamera").transform.eulerAngles);
		Assert.Equal("\n0", Text("popupLevelFailed/tmLevelScore"));
	}

	[Fact]
	public void G8_OffTheRoad_OnlyTheExitColliderFailsTheLevel()
	{
		Play();
		Run("exit Player0 road");
		Assert.False(Active("popupLevelFailed"));
		Run("exit Player0/exitcollider road");
		Assert.True(gameplay.isGameStopped && Active("popupLevelFailed"));
	}

	[Fact]
	public void StoppedGame_IgnoresASecondResult()
	{
		Play();
		// After the finish, a later exit, crash or wait must neither fail the level nor play the
		// crash sound, and the total stays at 1750.
		Run("enter Player0 finish", "exit Player0/exitcollider road", "hit Player0 obstacle", "wait 3.5");
		Assert.False(Active("popupLevelFailed") || Get<controls>("controlsUI").auCollision.isPlaying);
		Assert.Equal(1750, PlayerPrefs.GetInt("totalscore"));
		Run("tap btnLCRestart", "wait 1.1", "hit Player0 obstacle", "enter Player0 finish", "wait 3.5");
		Assert.False(Active("popupLevelCleared"));
		// Splitting the log on the failure word gives two parts, so that word was logged once, for
		// the crash alone.
		Assert.Equal(2, log.ToString().Split("失败").Length);
	}

	[Fact]
	public void G9_LevelClearedButtons_HomeNextRestartLevels_GameEndAfterTheLast()
	{
		Play();
		Run("enter Player0 finish", "tap btnLCHome", "wait 1.1");
		Assert.True(Application.loadedLevelName == "menu" && mainmenu.ScreenStatus == mainmenu.screenStatus.Menu);
		Run("wait 1", "tap btnPlay", "wait 2.5", "tap btnGo", "wait 2", "tap btnLevel1", "wait 2.2");
		Run("enter Player0 finish", "tap btnLCNext", "wait 1.1");
		Assert.True(Active("level2") && !Active("level1"));
		Near(Position("level2/_startpos"), Position("Player0"), 0.5f);
		Run("enter Player0 finish", "tap btnLCRestart", "wait 1.1");
		Assert.True(Active("level2") && !Active("popupLevelCleared"));
		Run("enter Player0 finish", "tap btnLCLevels", "wait 2.2");
		Assert.True(Active("LevelSelUI"));
		Unlock(30);
		Run("tap btnLevel30", "wait 2.2", "enter Player0 finish", "tap btnLCNext", "wait 1.1");
		Assert.True(Active("popupGameEnd") && Active("level30"));
	}

	[Fact]
	public void G10_LevelFailedButtons_RestartLevelsHome()
	{
		Play(2);
		Run("hit Player0 obstacle", "tap btnLFRestart", "wait 1.1");
		Assert.True(Active("level2") && !Active("popupLevelFailed") && !gameplay.isGameStopped);
		Run("hit Player0 obstacle", "tap btnLFLevels", "wait 2.2");
		Assert.True(Active("LevelSelUI"));
		Run("tap btnLevel1", "wait 2.2", "hit Player0 obstacle", "tap btnLFHome", "wait 1.1");
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.True(Active("MenuUI"));
	}

	[Fact]
	public void G11_GameEndButtons_HomeAndLevels()
	{
		Play(30);
		Run("enter Player0 finish", "tap btnLCNext", "wait 1.1", "tap btnGameEndHome", "wait 0.1");
		Assert.True(Application.loadedLevelName == "menu" && Active("MenuUI"));
		Play(30);
		Run("enter Player0 finish", "tap btnLCNext", "wait 1.1", "tap btnGameEndLevels", "wait 2.2");
		Assert.True(Active("LevelSelUI"));
	}

	[Fact]
	public void G12_Train_GoesOutPausesSevenSecondsAndComesBack()
	{
		Play();
		Run("wait 3.9");
		// By 3.9 s the train is out at x 40; it still stands there at 10.8 s and is back at x 0 by
		// 14.9 s.
		Assert.Equal(40, Position("train_enginecar3").x);
		Run("wait 6.9");
		Assert.Equal(40, Position("train_enginecar3").x);
		Run("wait 4.1");
		Assert.Equal(0, Position("train_enginecar3").x);
	}

	[Fact]
	public void G13_RotateObject_SpinsAboutItsAxis_StillWhenPausedOrStopped()
	{
		Play();
		Transform windmill = Find("windmill").transform;
		float start = windmill.eulerAngles.y;
		Run("wait 1");
		// The windmill turns 90 degrees in 1 s; DeltaAngle keeps the 360-degree wrap out of the
		// comparison.
		Assert.Equal(90, Mathf.DeltaAngle(start, windmill.eulerAngles.y), 1);
		gameplay.isPaused = true;
		Run("wait 1");
		Assert.Equal(90, Mathf.DeltaAngle(start, windmill.eulerAngles.y), 1);
		gameplay.isPaused = false;
		Run("enter Player0 finish", "wait 1");
		Assert.Equal(90, Mathf.DeltaAngle(start, windmill.eulerAngles.y), 1);
	}

	[Fact]
	public void G14_SmoothFollow_KeepsTheCameraBehindAndAboveTheTruck()
	{
		Play(1, 1);
		Run("wait 5");
		// Level 1 drives along +x, as the driving test shows, so 10 units behind is -10 on x; a
		// yaw of 90 faces +x and a pitch of 23 tilts the view down.
		Near(Position("Player1") + new Vector3(-10, 6, 0), Position("MainCamera"), 0.1f);
		Near(new Vector3(23, 90, 0), Find("MainCamera").transform.eulerAngles, 0.1f);
	}

	[Fact]
	public void G15_FPSCounter_ShowsTheRateEveryInterval()
	{
		Play();
		Program.RealTime = true;
		Run("wait 1.1");
		Assert.Matches(@"^FPS=\d+\.\d\d$", Text("tmFPS"));
	}

	[Fact]
	public void G16_Interstitial_CallsMove()
	{
		ADController.instance.ShowChaPing();
		Assert.EndsWith("Android: Move", log.ToString().Trim());
	}
}
