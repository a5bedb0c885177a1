/*
 * Shows one of four tutorial pages built from the Tutos prefabs; pages are numbered 1 to 4 and
 * stored from index 0. When enabled, it turns off the title button colliders and spawns the page
 * for TutorialState. TutoStateChange steps the page by n within 1 to 4, replacing the current
 * instance. LB is hidden on page 1 and RB on page 4.
 */
using UnityEngine;
using System.Collections;

public class TutorialManager : Singleton<TutorialManager>
{

    public GameObject[] Tutos;
    GameObject PlayTuto;
    public GameObject LB;
    public GameObject RB;
    public GameObject Tuto2;

    public int TutorialState = 1;


    void Awake()
    {
    }
    void Start()
    {
    }

    void OnEnable()
    {
        Singleton<TitleManager>.GetInstance.PollButton.GetComponent<BoxCollider2D>().enabled = false;
        Singleton<TitleManager>.GetInstance.StartButton.GetComponent<BoxCollider2D>().enabled = false;
        Gen(TutorialState);
        if(TutorialState == 1)
        {
            LB.SetActive(false);
        }
        else if(TutorialState == 4)
        {
            RB.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns the page again whenever its instance has been destroyed, keeping one alive from frame
    /// to frame.
    /// </summary>
    IEnumerator Test(int tutoN)
    {
        PlayTuto = Instantiate(Tutos[tutoN - 1], transform.position, transform.rotation);
        PlayTuto.transform.parent = this.gameObject.transform;
        while (true)
        {
            if (!PlayTuto)
            {
                PlayTuto = Instantiate(Tutos[tutoN - 1], transform.position, transform.rotation);
                PlayTuto.transform.parent = this.gameObject.transform;
            }
            yield return null;
        }
    }
    
    public void Gen(int tutoN)
    {
        // Destroy takes effect at the end of the frame, so the old and new pages both exist for
        // that frame.
        if (PlayTuto)
        {
            Destroy(PlayTuto);
        }
        PlayTuto = Instantiate(Tutos[tutoN - 1], transform.position, transform.rotation);
        PlayTuto.transform.parent = this.gameObject.transform;
        PlayTuto.transform.localScale = new Vector3(1, 1, 1);
        PlayTuto.SetActive(true);
    }

    public void TutoStateChange(int n)
    {
        // Steps that would leave the range are ignored; for example, n of 1 on page 4 would give
        // 5, so nothing changes.
        if (TutorialState + n >= 1 && TutorialState + n <= 4)
        {
            Gen(TutorialState + n);
            TutorialState = TutorialState + n;
            // Both arrows are shown again before the one at an end is hidden, so moving away from
            // page 1 or 4 brings its arrow back.
            LB.SetActive(true);
            RB.SetActive(true);
            if (TutorialState == 1)
            {
                LB.SetActive(false);
            }
            else if (TutorialState == 4)
            {
                RB.SetActive(false);
            }
        }
    }
}
