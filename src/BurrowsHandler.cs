/*
 * Runs a timed dig at whichever burrow the player walks into. Entering claims the burrow and shows
 * the shared dig panel, and holding dig drains the shared progress bar. Emptying the bar hides the
 * panel, starts a cooldown and shows a congratulations menu. Static fields share the claimed
 * burrow and the cooldown across all burrows.
 */
using UnityEngine;
using UnityEngine.UI;

public class BurrowsHandler : MonoBehaviour {

    private DigHandler digHandler;

    /// <summary>
    /// Static, so all burrows agree on which one the player last entered; every other burrow's
    /// LateUpdate returns early.
    /// </summary>
    private static GameObject diggedBurrow;
    public GameObject digBtn;
    private Image digProgressBar;
    private CanvasGroup digPanel;

    /// <summary>
    /// Start of the shared cooldown: with digInterval 10, a stamp at 15 lets the next dig open only
    /// once Time.time passes 25.
    /// </summary>
    private static float timeStamp;
    private static float digInterval;
    private float digProgressRate;

    private bool isCongratulateMenu;

    // Use this for initialization
    void Start () {

        digHandler = GameObject.FindWithTag("Manager").GetComponent<DigHandler>();
        digProgressBar = GameObject.FindWithTag("DigProgressBar").GetComponent<Image>();
        digPanel = GameObject.FindWithTag("DigButtonPanel").GetComponent<CanvasGroup>();

        timeStamp = Time.time;

        digPanel.alpha = 0;
        digPanel.interactable = false;
        digPanel.blocksRaycasts = false;

        digInterval = 10.0f;
        // Fraction of the bar removed per second, so a full bar empties after about 1 / 0.335 ≈ 3
        // seconds of digging.
        digProgressRate = 0.335f;
        isCongratulateMenu = false;
    }

    void LateUpdate() {
        // Only the burrow the player entered drives the shared bar.
        if (diggedBurrow != gameObject) return;
        if (digHandler.getDigStatus()) {
            if (digProgressBar.fillAmount > 0) {
                digProgressBar.fillAmount -= Time.deltaTime * digProgressRate;
            }
            else if (digProgressBar.fillAmount <= 0) {
                digPanel.interactable = false;
                digPanel.blocksRaycasts = false;
                digPanel.alpha = 0;
                // Restarts the shared cooldown, so no burrow reopens the panel for the next 10
                // seconds.
                timeStamp = Time.time;

                if (!isCongratulateMenu)
                {

                    var congr = (GameObject) Instantiate(Resources.Load("uGUIMenus/CongratulationsMenu"));
                    Destroy(congr, 5f);

                    // Called by name, so renaming setIsCngratulateMenu breaks it without a compile
                    // error; the 8 seconds outlast the menu's 5.
                    Invoke("setIsCngratulateMenu", 8f);
                    isCongratulateMenu = true;

                }
            }
        }
        else {
            // Stopping midway refills the bar, while a bar already at 0 stays empty.
            if (digProgressBar.fillAmount < 1 && digProgressBar.fillAmount > 0) {
                digProgressBar.fillAmount = 1;
            }
        }

    }

    private void OnTriggerEnter(Collider collisionInfo) {
        if (collisionInfo.gameObject.CompareTag("Player")&& Time.time > timeStamp + digInterval) {
        diggedBurrow = gameObject;

        digPanel.alpha = 1;
        digPanel.interactable = true;
        digPanel.blocksRaycasts = true;

        digProgressBar.fillAmount = 1;
            Constants.isDiggingDone = true;
        }
    } 

    /// <summary>
    /// Only hides the panel; diggedBurrow stays set, so this burrow's LateUpdate keeps running.
    /// </summary>
    private void OnTriggerExit(Collider collisionInfo) {
        if (collisionInfo.gameObject.CompareTag("Player")) {
        digPanel.alpha = 0;
        digPanel.interactable = false;
        digPanel.blocksRaycasts = false;
        }
    }

    private void setIsCngratulateMenu()
    {
        isCongratulateMenu = false;
    }

}
