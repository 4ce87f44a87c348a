/*
 * Tracks whether the player is drinking in one static flag. A press tells the player controller to
 * drink and plays a splash sound, and a release stops drinking only if a press set the flag.
 */
using UnityEngine.UI;
using UnityEngine;

public class DrinkHandler : MonoBehaviour {

    /// <summary>
    /// Static, so every DrinkHandler instance reads and writes the same flag.
    /// </summary>
    private static bool isPlayerDrink;

    // Use this for initialization
    private void Awake () {
        isPlayerDrink = false;
    }

    public void OnDrinkDown() {
        isPlayerDrink = true;
        GameObject.FindWithTag("Player").GetComponent<PlayerController>().playerDrink();

        // PLAY HAPPY SOUND
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.WATERSPLASHSOUND);
    }

    public void OnDrinkUp() {
        if (isPlayerDrink) {
            GameObject.FindWithTag("Player").GetComponent<PlayerController>().setDrinkStatus(false);
            isPlayerDrink = false;
        }
    }
    public bool getDrinkStatus() {
        return isPlayerDrink;
    }
    public void setDrinkStatus(bool drinkStatus) {
        isPlayerDrink = drinkStatus;
    }
}
