/*
 * Button handlers for the pause panel: quit the application, or resume through the GameController
 * object and destroy the panel.
 */
using UnityEngine;
using UnityEngine.UI;


public class PausePanelHandler : MonoBehaviour
{
    public void ExitGame()
    {
        Application.Quit();
    }

    public void Resume()
    {
        var gc = GameObject.Find("GameController").GetComponent<GameControllerScript>();
        gc.ResumePause();

        Destroy(this.gameObject);
    }
}
