/*
 * A two-state sprite toggle: each click plays the arrow button sound, swaps between the up and
 * down sprites, writes the matching tutorial flag to DataManager and saves user settings at once.
 */
using UnityEngine;

public class SeeButton : MonoBehaviour
{
    public Sprite up;
    public Sprite down;
    public bool isUp;
    SpriteRenderer mySR;

    // Use this for initialization
    void Start()
    {
        // It starts as up without reading the stored TutoOn value, so the first click turns TutoOn
        // off.
        isUp = true;
        mySR = GetComponent<SpriteRenderer>();
    }

    void OnMouseDown()
    {
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.arrowButtonClip);
        if (isUp)
        {
            isUp = false;
            mySR.sprite = down;
            Singleton<DataManager>.GetInstance.TutoOn = false;
            Singleton<DataManager>.GetInstance.SaveUserSettingData();
        }
        else
        {
            isUp = true;
            mySR.sprite = up;
            Singleton<DataManager>.GetInstance.TutoOn = true;
            Singleton<DataManager>.GetInstance.SaveUserSettingData();
        }
    }
}
