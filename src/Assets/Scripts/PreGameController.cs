/*
 * Drives the pre-game panel: toggling its own object shows or hides it, and Continue is passed on
 * to the game controller.
 */
using UnityEngine;

public class PreGameController : MonoBehaviour
{
    public GameObject continueButton;

    public void ShowPreGameUI()
    {
        gameObject.SetActive(true);
    }

    public void HidePreGameUI()
    {
        gameObject.SetActive(false);
    }

    public void ShowContinueButton()
    {
        continueButton.SetActive(true);
    }

    public void Continue()
    {
        // Find skips inactive objects, so an inactive GameController object gives null here.
        GameObject.Find("GameController").GetComponent<GameControllerScript>().Continue();
    }
}
