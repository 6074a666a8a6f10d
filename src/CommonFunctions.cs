/*
 * Keeps the game's settings and unlock state in one static string-to-string dictionary, shared by
 * every caller and seeded with truck names and unlock values, a time and score value per level,
 * and a "yes"/"no" lock flag for each truck on each level. Values are read by key and replaced
 * through a helper that writes both the dictionary and PlayerPrefs. savePlayerData copies the
 * seeded lock flags into PlayerPrefs wherever no saved value exists yet, and getPlayerData then
 * pulls the lock flags back from PlayerPrefs into the dictionary, so saving should run before
 * loading. A separate helper switches the colliders of a set of ObserverCollider objects on or
 * off.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so the counts and the dictionary are shared across the whole game and
/// are used without an instance of this component in a scene.
/// </summary>
public class CommonFunctions : MonoBehaviour 
{		
		//number of trucks, levels and level pages
		public static int totalPlayerTrucks = 5 ;
		/// <summary>
		/// The save and load loops walk levels 0 to totalLevels - 1 and trucks 0 to
		/// totalPlayerTrucks - 1 and build keys from those indexes, so these counts must match the
		/// seeded entries: 30 levels for level0 to level29 and 5 trucks for playertruck0 to
		/// playertruck4.
		/// </summary>
		public static int totalLevels = 30 ;
		public static int totalLevelPages = 2 ;
		
		public static string gpHighScoresId = "industry.highscores";
		
		 //making a series of key value pairs for storing global variables
 		static Dictionary<string,string> gameDictionary = new Dictionary<string,string>()
		{
			
				{"playertruck0locked","no"},{"playertruck0unlockvalue","0"},{"playertruck0name","Ненси"},
				{"playertruck1locked","no"},{"playertruck1unlockvalue","0"},{"playertruck1name","Автомобильная тележка MT6300AC"},
				{"playertruck2locked","no"},{"playertruck2unlockvalue","0"},{"playertruck2name","Красный трактор"},
				{"playertruck3locked","no"},{"playertruck3unlockvalue","0"},{"playertruck3name","Грузовик Tri-XL с неподвижным вращателем"},
				{"playertruck4locked","no"},{"playertruck4unlockvalue","0"},{"playertruck4name","Погрузчик Винтула"},
			
			
				{"level0time","25"},
				{"level0score","1000"},		
				{"level0player0locked","no"},
				{"level0player1locked","no"},
				{"level0player2locked","no"},
				{"level0player3locked","no"},
				{"level0player4locked","no"},

				{"level1time","27"},
				{"level1score","1200"},		
				{"level1player0locked","yes"},
				{"level1player1locked","yes"},
				{"level1player2locked","yes"},
				{"level1player3locked","yes"},
				{"level1player4locked","yes"},

				{"level2time","31"},
				{"level2score","1500"},		
				{"level2player0locked","yes"},
				{"level2player1locked","yes"},
				{"level2player2locked","yes"},
				{"level2player3locked","yes"},
				{"level2player4locked","yes"},

				{"level3time","30"},
				{"level3score","1700"},		
				{"level3player0locked","yes"},
				{"level3player1locked","yes"},
				{"level3player2locked","yes"},
				{"level3player3locked","yes"},
				{"level3player4locked","yes"},

				{"level4time","44"},
				{"level4score","1900"},		
				{"level4player0locked","yes"},
				{"level4player1locked","yes"},
				{"level4player2locked","yes"},
				{"level4player3locked","yes"},
				{"level4player4locked","yes"},

				{"level5time","51"},
				{"level5score","2100"},		
				{"level5player0locked","yes"},
				{"level5player1locked","yes"},
				{"level5player2locked","yes"},
				{"level5player3locked","yes"},
				{"level5player4locked","yes"},

				{"level6time","79"},
				{"level6score","2300"},		
				{"level6player0locked","yes"},
				{"level6player1locked","yes"},
				{"level6player2locked","yes"},
				{"level6player3locked","yes"},
				{"level6player4locked","yes"},

				{"level7time","81"},
				{"level7score","2500"},		
				{"level7player0locked","yes"},
				{"level7player1locked","yes"},
				{"level7player2locked","yes"},
				{"level7player3locked","yes"},
				{"level7player4locked","yes"},

				{"level8time","73"},
				{"level8score","2700"},		
				{"level8player0locked","yes"},
				{"level8player1locked","yes"},
				{"level8player2locked","yes"},
				{"level8player3locked","yes"},
				{"level8player4locked","yes"},

				{"level9time","103"},
				{"level9score","2900"},		
				{"level9player0locked","yes"},
				{"level9player1locked","yes"},
				{"level9player2locked","yes"},
				{"level9player3locked","yes"},
				{"level9player4locked","yes"},

				{"level10time","71"},
				{"level10score","3200"},		
				{"level10player0locked","yes"},
				{"level10player1locked","yes"},
				{"level10player2locked","yes"},
				{"level10player3locked","yes"},
				{"level10player4locked","yes"},

				{"level11time","91"},
				{"level11score","3500"},		
				{"level11player0locked","yes"},
				{"level11player1locked","yes"},
				{"level11player2locked","yes"},
				{"level11player3locked","yes"},
				{"level11player4locked","yes"},

				{"level12time","75"},
				{"level12score","3800"},		
				{"level12player0locked","yes"},
				{"level12player1locked","yes"},
				{"level12player2locked","yes"},
				{"level12player3locked","yes"},
				{"level12player4locked","yes"},

				{"level13time","40"},
				{"level13score","4100"},		
				{"level13player0locked","yes"},
				{"level13player1locked","yes"},
				{"level13player2locked","yes"},
				{"level13player3locked","yes"},
				{"level13player4locked","yes"},

				{"level14time","89"},
				{"level14score","4400"},		
				{"level14player0locked","yes"},
				{"level14player1locked","yes"},
				{"level14player2locked","yes"},
				{"level14player3locked","yes"},
				{"level14player4locked","yes"},

				{"level15time","87"},
				{"level15score","4700"},		
				{"level15player0locked","yes"},
				{"level15player1locked","yes"},
				{"level15player2locked","yes"},
				{"level15player3locked","yes"},
				{"level15player4locked","yes"},

				{"level16time","66"},
				{"level16score","5000"},		
				{"level16player0locked","yes"},
				{"level16player1locked","yes"},
				{"level16player2locked","yes"},
				{"level16player3locked","yes"},
				{"level16player4locked","yes"},

				{"level17time","100"},
				{"level17score","5300"},		
				{"level17player0locked","yes"},
				{"level17player1locked","yes"},
				{"level17player2locked","yes"},
				{"level17player3locked","yes"},
				{"level17player4locked","yes"},

				{"level18time","120"},
				{"level18score","5600"},		
				{"level18player0locked","yes"},
				{"level18player1locked","yes"},
				{"level18player2locked","yes"},
				{"level18player3locked","yes"},
				{"level18player4locked","yes"},

				{"level19time","99"},
				{"level19score","5900"},		
				{"level19player0locked","yes"},
				{"level19player1locked","yes"},
				{"level19player2locked","yes"},
				{"level19player3locked","yes"},
				{"level19player4locked","yes"},

				{"level20time","54"},
				{"level20score","6300"},		
				{"level20player0locked","yes"},
				{"level20player1locked","yes"},
				{"level20player2locked","yes"},
				{"level20player3locked","yes"},
				{"level20player4locked","yes"},

				{"level21time","85"},
				{"level21score","6700"},		
				{"level21player0locked","yes"},
				{"level21player1locked","yes"},
				{"level21player2locked","yes"},
				{"level21player3locked","yes"},
				{"level21player4locked","yes"},

				{"level22time","95"},
				{"level22score","7100"},		
				{"level22player0locked","yes"},
				{"level22player1locked","yes"},
				{"level22player2locked","yes"},
				{"level22player3locked","yes"},
				{"level22player4locked","yes"},

				{"level23time","97"},
				{"level23score","7500"},		
				{"level23player0locked","yes"},
				{"level23player1locked","yes"},
				{"level23player2locked","yes"},
				{"level23player3locked","yes"},
				{"level23player4locked","yes"},

				{"level24time","90"},
				{"level24score","7900"},		
				{"level24player0locked","yes"},
				{"level24player1locked","yes"},
				{"level24player2locked","yes"},
				{"level24player3locked","yes"},
				{"level24player4locked","yes"},

				{"level25time","97"},
				{"level25score","8300"},		
				{"level25player0locked","yes"},
				{"level25player1locked","yes"},
				{"level25player2locked","yes"},
				{"level25player3locked","yes"},
				{"level25player4locked","yes"},

				{"level26time","42"},
				{"level26score","8700"},		
				{"level26player0locked","yes"},
				{"level26player1locked","yes"},
				{"level26player2locked","yes"},
				{"level26player3locked","yes"},
				{"level26player4locked","yes"},

				{"level27time","75"},
				{"level27score","9100"},		
				{"level27player0locked","yes"},
				{"level27player1locked","yes"},
				{"level27player2locked","yes"},
				{"level27player3locked","yes"},
				{"level27player4locked","yes"},

				{"level28time","72"},
				{"level28score","9500"},		
				{"level28player0locked","yes"},
				{"level28player1locked","yes"},
				{"level28player2locked","yes"},
				{"level28player3locked","yes"},
				{"level28player4locked","yes"},

				{"level29time","95"},
				{"level29score","9900"},		
				{"level29player0locked","yes"},
				{"level29player1locked","yes"},
				{"level29player2locked","yes"},
				{"level29player3locked","yes"},
				{"level29player4locked","yes"}

		}; 
	
	//functions
	public static string getGameDictionaryData(string levelKey )
	{
		//get value by key
		return gameDictionary[levelKey] ;	
	}
	
	//function for changine the dictionary or changing game data on the fly
	public static void changeGameDictionary( string key, string val)
	{
		//remove old key
		gameDictionary.Remove(key) ;
		//add new key pair
		gameDictionary.Add(key,val);
		
		//replace this variable in the prefs
		PlayerPrefs.SetString(key,val) ;	
	}
	
	
	
	/***************************************************************************
	* save the player local data so it can be read in at a later point in time
	**************************************************************************/
	public static void savePlayerData()
	{
		//save to playerprefs
		for(int i = 0 ; i < totalPlayerTrucks  ; i ++)
		{
			//save out player truck
			if(!PlayerPrefs.HasKey( "playertruck" + i.ToString() +"locked"  ) )
			{
				// The default comes from the dictionary indexer, which throws KeyNotFoundException
				// if no entry exists for this truck index.
				PlayerPrefs.SetString( "playertruck" + i.ToString() +"locked" , gameDictionary[ "playertruck" + i.ToString() +"locked"]) ;
			}
		}
		
		//save player trucks vs levels
		for(int l = 0 ; l < totalLevels ; l ++)
		{
			//save out player truckss vs level
			for(int t = 0 ; t < totalPlayerTrucks  ; t++)
			{
				// The HasKey check means a flag already in PlayerPrefs is never overwritten, so
				// this only seeds defaults on a first run or after prefs are cleared; for example
				// level1player0locked is written as "yes" once and later keeps whatever value
				// changeGameDictionary stored.
				if(!PlayerPrefs.HasKey( "level" + l.ToString() + "player" + t.ToString() + "locked" ) )
				{
					// The key is built the same way as in the check above, so for l = 3 and t = 2
					// both read and write "level3player2locked".
					PlayerPrefs.SetString( "level" + l.ToString() + "player" + t.ToString() + "locked" , gameDictionary[ "level" + l.ToString() + "player" + t.ToString() + "locked"]) ;
				}
			}		
		}
	
	}

	/***************************************************************************
	* load the player local data so we can get the active player selections
	**************************************************************************/
	public static void getPlayerData()
	{
		//fetch the player truck unlocked status per level
		for(int l = 0 ; l < totalLevels ; l ++)
		{
			// Every level-and-truck pair is reloaded, 30 × 5 = 150 flags with the default counts.
			for(int t = 0 ; t < totalPlayerTrucks  ; t ++)
			{
				// Remove comes before Add because Dictionary.Add throws ArgumentException when the
				// key is already present; Remove on a missing key just returns false, so the pair
				// works for new and existing keys alike.
				gameDictionary.Remove( "level" + l.ToString() + "player" + t.ToString() + "locked") ;
				// PlayerPrefs.GetString returns its default when the key was never saved, and that
				// default replaces the seeded value, which is why savePlayerData must have stored
				// every flag first.
				gameDictionary.Add( "level" + l.ToString() + "player" + t.ToString() + "locked"  , PlayerPrefs.GetString("level" + l.ToString() + "player" + t.ToString() + "locked") ) ;
			}
			
		}
		
		//load player truck unlocked values
		for(int t = 0 ; t < totalPlayerTrucks  ; t ++)
		{
			// Only the truck lock flags are reloaded here; names, unlock values, times and scores
			// keep their seeded values or whatever changeGameDictionary set during this session.
			gameDictionary.Remove( "playertruck" + t.ToString() +"locked") ;
			// As with the level flags, the old entry is removed first so Add does not meet a
			// duplicate key.
			gameDictionary.Add("playertruck" + t.ToString() +"locked"  , PlayerPrefs.GetString( "playertruck" + t.ToString() +"locked") ) ;
		}
	
	}
	
	/// <summary>
	/// isEnable is applied to every element in order; an empty array changes nothing.
	/// </summary>
	public static void EnableColliders(bool isEnable , ObserverCollider[] allColliders) {
		//cycle through and enable or disable each collider
		foreach (ObserverCollider oCol in allColliders) {
			// Each element's GameObject must carry a Collider, since the result of GetComponent is
			// used directly; passing false turns off collision and trigger events for all listed
			// objects at once.
			oCol.GetComponent<Collider>().enabled = isEnable ;
		}
	}

}
