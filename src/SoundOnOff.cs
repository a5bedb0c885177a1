/*
 * Works as the toggle for either background music or sound effects, chosen by the GameObject name;
 * any other name does nothing. The object's own sprite shows the on state and BGMOFF shows the off
 * state. Start copies the current DataManager flag to the sprites, and each click calls
 * SoundManager to switch the sound and then swaps the two sprites.
 */
using UnityEngine;

public class SoundOnOff : MonoBehaviour
{
    /// <summary>
    /// Serves as the off image for both the music button and the sound effects button.
    /// </summary>
    public SpriteRenderer BGMOFF;

    private SpriteRenderer mySprite;
    // Start is called before the first frame update
    void Start()
    {
        mySprite = GetComponent<SpriteRenderer>();


        if(gameObject.name == "BGMOn")
        {

            if (DataManager.GetInstance.BGMOn)
            {
                mySprite.enabled = true;
                BGMOFF.enabled = false;


            }
            else
            {
                mySprite.enabled = false;
                BGMOFF.enabled = true;

            }
        }
        else if(gameObject.name == "SoundOn")
        {
            if (DataManager.GetInstance.SEOn)
            {
                mySprite.enabled = true;
                BGMOFF.enabled = false;


            }
            else
            {
                mySprite.enabled = false;
                BGMOFF.enabled = true;

            }
        }

    }



    private void OnMouseDown()
    {

        if(gameObject.name == "BGMOn")
        {
            // The flag is read once, before SoundManager is called, and the sprites are set
            // directly from that value instead of being read again afterwards.
            if (DataManager.GetInstance.BGMOn)
            {
                SoundManager.GetInstance.BGMOff();
                mySprite.enabled = false;
                BGMOFF.enabled = true;


            }
            else
            {
                SoundManager.GetInstance.BGMOn();
                mySprite.enabled = true;
                BGMOFF.enabled = false;

            }
        }
        else if(gameObject.name == "SoundOn")
        {
            if (DataManager.GetInstance.SEOn)
            {
                SoundManager.GetInstance.SEOff();
                mySprite.enabled = false;
                BGMOFF.enabled = true;


            }
            else
            {
                SoundManager.GetInstance.SEOn();
                mySprite.enabled = true;
                BGMOFF.enabled = false;

            }
        }




      

    }

}
