/*
 * A tutorial on/off switch whose sprite starts from the saved TutoOn flag. Each click flips isOn,
 * swaps the sprite, writes the new value to DataManager and saves user settings right away,
 * without playing a sound.
 */
using UnityEngine;

public class TutoButton : MonoBehaviour
{
    public Sprite on;
    public Sprite off;
    public bool isOn;
    SpriteRenderer mySR;

    // Use this for initialization
    void Start()
    {
        mySR = GetComponent<SpriteRenderer>();
        // Reading the stored flag here keeps the shown sprite in step with the saved setting.
        if(Singleton<DataManager>.GetInstance.TutoOn)
        {
            mySR.sprite = on;
            isOn = true;
        }
        else
        {
            mySR.sprite = off;
            isOn = false;
        }
    }
    
    void OnMouseDown()
    {
        if (isOn)
        {
            isOn = false;
            mySR.sprite = off;
            Singleton<DataManager>.GetInstance.TutoOn = false;
            Singleton<DataManager>.GetInstance.SaveUserSettingData();
        }
        else
        {
            isOn = true;
            mySR.sprite = on;
            Singleton<DataManager>.GetInstance.TutoOn = true;
            Singleton<DataManager>.GetInstance.SaveUserSettingData();
        }
    }
}
