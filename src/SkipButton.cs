/*
 * Makes a skip button blink by showing its sprite and two optional text renderers for OnTime
 * seconds, then hiding them for OffTime seconds, over and over. A click calls StartSkip on
 * EndDirManager and deactivates the object, which also stops the blinking coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SkipButton : MonoBehaviour
{
    public MeshRenderer Text;
    public MeshRenderer TextO;


    private float Timer;

    public float OnTime = 1;
    public float OffTime = 0.5f;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(GGamBBack());
    }

    public IEnumerator GGamBBack()
    {
        while(true)
        {
            yield return new WaitForSeconds(OnTime);

            GetComponent<SpriteRenderer>().enabled = false;
            // Unity's null check lets either text renderer be left unassigned.
            if(Text)
            {
                Text.enabled = false;

            }

            if(TextO)
            {
                TextO.enabled = false;
            
            }
           

            yield return new WaitForSeconds(OffTime);

            GetComponent<SpriteRenderer>().enabled =true;
            
            if(Text)
            {

                Text.enabled = true;
            }

            if(TextO)
            {
                TextO.enabled = true;
            }
            // Waits one extra frame before the next visible period starts.
            yield return null;
        }

    }


    private void OnMouseDown()
    {
        EndDirManager.GetInstance.StartSkip();
        gameObject.SetActive(false);
    }
}
