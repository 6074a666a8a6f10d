/*
 * Tests single calls into the game's helpers against a fresh game from GameTest: the game
 * dictionary's round trip through PlayerPrefs, switching button colliders off and on, the screen
 * rectangle of a renderer's bounds with and without a buffer, and a motor force turned into speed.
 */
using System;
using UnityEngine;
using Xunit;

public class CallsTests : GameTest
{
	[Fact]
	public void L1_GameData_ChangesAreSaved_SavingKeepsWhatIsThere_LoadingReadsIt()
	{
		CommonFunctions.changeGameDictionary("level5time", "60");
		Assert.Equal("60", CommonFunctions.getGameDictionaryData("level5time"));
		Assert.Equal("60", PlayerPrefs.GetString("level5time"));
		PlayerPrefs.DeleteAll();
		// Saving must keep the stored no here and write yes for the level-4 key that DeleteAll
		// removed.
		PlayerPrefs.SetString("level3player1locked", "no");
		CommonFunctions.savePlayerData();
		Assert.Equal("no", PlayerPrefs.GetString("level3player1locked"));
		Assert.Equal("yes", PlayerPrefs.GetString("level4player1locked"));
		CommonFunctions.getPlayerData();
		Assert.Equal("no", CommonFunctions.getGameDictionaryData("level3player1locked"));
	}

	[Fact]
	public void L1_EnableColliders_ADisabledButtonIgnoresATap()
	{
		CommonFunctions.EnableColliders(false, mainmenu._instance.allColliders);
		Run("tap btnSound");
		Assert.Contains("btnSound takes no touch", log.ToString());
		Assert.Equal(1, AudioListener.volume);
		CommonFunctions.EnableColliders(true, mainmenu._instance.allColliders);
		Run("tap btnSound");
		Assert.Equal(0, AudioListener.volume);
	}

	[Fact]
	public void L3_BoundingRect_OfARenderersBounds_WithAndWithoutBuffer()
	{
		GameObject cam = new GameObject("cam");
		cam.transform.localPosition = new Vector3(0, 0, -10);
		Transform button = Find("btnSound").transform;
		// At 720 / (2 × 5) = 72 pixels per unit, unit bounds give 72 × 72; the buffer then adds 10
		// left, 20 below, 30 right and 40 above.
		Assert.Equal("1036 108 72 72", Show(SteeringControl.getBoundingRect(button, cam.AddComponent<Camera>())));
		Assert.Equal("1026 88 112 132", Show(SteeringControl.getBoundingRect(button, cam.GetComponent<Camera>(), new Rect(10, 20, 30, 40))));
	}

	static string Show(Rect r) => FormattableString.Invariant($"{r.x:0.##} {r.y:0.##} {r.width:0.##} {r.height:0.##}");

	[Fact]
	public void L4_AddForceOnMotor_ChangesSpeedByForceOverTorque()
	{
		Play();
		Car car = Get<Car>("Player0");
		car.motorTorque = 2;
		car.AddForceOnMotor(10);
		Assert.Equal(5, car.motorSpeed);
	}
}
