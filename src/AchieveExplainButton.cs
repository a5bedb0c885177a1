/*
 * Shows this button's Explain text in the achievement panel's bubble while pressed, and hides it
 * on release.
 */
using UnityEngine;

public class AchieveExplainButton : MonoBehaviour {

    public AchievePannel AchievePannel;

    public int AchieveNumber;
    public string Explain = "null";

    void OnMouseDown()
    {
        AchievePannel.SetTextOnOff(true,this.gameObject);
    }

    void OnMouseUp()
    {
        AchievePannel.SetTextOnOff(false,this.gameObject);
    }
}
