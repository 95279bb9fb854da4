/*
 * Shows a message in the centre of the screen for a set time, with an optional background panel.
 * Callers use the static SetText, which finds the scene object named MiddleText.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiddleTextController : MonoBehaviour
{
    /// <summary>
    /// Counts pending Hide calls; text and panel clear only when the last one runs. Example: A for
    /// 3 s at t=0, then B for 1 s at t=1: B is still shown at t=2, and both clear at t=3.
    /// </summary>
    private int activeCount;

    private Text middleText;
    private GameObject middlePanel;
   
    public MiddleTextController(Text middleText)
    {
        middleText.text = string.Empty;
        this.middleText = middleText;
    }

    public void Start()
    {
        middleText = GetComponentInChildren<Text>();
        middleText.text = string.Empty;
        
        middlePanel = GameObject.Find("MiddlePanel");
        middlePanel.SetActive(false);
    }

    public static void SetText(string text, float lifeSpanSec, bool showBackground = false)
    {
        GameObject middleTextObject = GameObject.Find("MiddleText");
        MiddleTextController mtc = middleTextObject.GetComponent<MiddleTextController>();
        mtc.SetTextInternal(text, lifeSpanSec, showBackground);
    }

    private void SetTextInternal(string text, float lifeSpanSec, bool showBackground)
    {
        middleText.text = text;

        if (showBackground)
        {
            middlePanel.SetActive(true);
        }

        // A negative lifespan is clamped to 0, so Hide runs on the next opportunity.
        var lifeSpan = System.Math.Max(0f, lifeSpanSec);
        activeCount++;
        Invoke("Hide", lifeSpan);
    }

    private void Hide()
    {
        activeCount--;
        if (activeCount == 0)
        {
            middleText.text = string.Empty;
            middlePanel.SetActive(false);
        }
    }
}
