/*
 * Shows the level-failed screen when an object named exitcollider leaves this object's trigger or
 * collider, unless the game is already stopped.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour {

    private gameplay objGame;

    private void Awake()
    {
      
    }
    // Use this for initialization
    void Start () {
        // Both exit handlers use this reference; if _scriptObject is missing, this line throws.
        objGame = GameObject.Find("_scriptObject").GetComponent<gameplay>();
    }

    void OnTriggerExit(Collider other)
    {
        // The flag is static, so one stop check covers every instance.
        if (gameplay.isGameStopped)
        {
            return;
        }
        Debug.Log("exitcollider-"+ other.name);
        if (other.name == "exitcollider")
        {
            Debug.Log("game failed");
            Debug.Log("失败");
            objGame.showLevelFailed();
           
        }
    }

    void OnCollisionExit(Collision other) {
        if (gameplay.isGameStopped)
        {
            return;
        }
        if (other.gameObject.name == "exitcollider")
        {
            objGame.showLevelFailed();
        }
    }


}
