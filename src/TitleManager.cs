/*
 * Runs the title screen. On start it shifts itself down by half the ad banner height and fades in
 * from white. It switches between the first title buttons and the record menu by turning their
 * colliders on and off, and it keeps only one of the achievement and ranking panels showing.
 * Escape on Android, or Backspace elsewhere, opens the end panel, but only on the first title with
 * no end or tutorial panel open. When it does, it turns off the title button colliders so clicks
 * cannot reach them behind the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TitleManager : Singleton<TitleManager>
{
    public GameObject PollButton;
    public GameObject StartButton;

    public GameObject RecordMenu;
    public GameObject AchiveButton;
    public GameObject RankingButton;

    public GameObject AchievePannel;
    public GameObject RankingPannel;

    public GameObject TutorialPannel;
    public GameObject EndPannel;

    public SpriteRenderer Fade;

    /// <summary>
    /// Holds the state that the next ChangeMenuState call tears down; it starts as firstTitle, the
    /// enum default.
    /// </summary>
    MenuState lastMenuState;
    public MenuState thisMenuState;

    public enum MenuState
    {
        firstTitle,
        record
    }

    public void Awake()
    {
    }

    void Update()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // 0 here is firstTitle, the first member of MenuState.
                if (thisMenuState == 0 && EndPannel.activeSelf == false && TutorialPannel.activeSelf == false)
                {
                    OffButtonsCol();
                    EndPannel.SetActive(true);
                }
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Backspace))
            {
                if (thisMenuState == 0 && EndPannel.activeSelf == false && TutorialPannel.activeSelf == false)
                {
                    OffButtonsCol();
                    EndPannel.SetActive(true);
                }
            }
        }
    }

    void Start()
    {
        // For example, an admobHeight of 100 moves the layout 50 units lower.
        transform.position += new Vector3(0, -Singleton<DataManager>.GetInstance.admobHeight / 2, 0);
        StartCoroutine(FadeIn());
    }

    /// <summary>
    /// The old state's input is turned off before the new one's is turned on. Passing the current
    /// state again therefore ends with its colliders enabled and RecordMenu active.
    /// </summary>
    public void ChangeMenuState(MenuState change)
    {
        if(lastMenuState == MenuState.firstTitle)
        {
            PollButton.GetComponent<BoxCollider2D>().enabled = false;
            StartButton.GetComponent<BoxCollider2D>().enabled = false;
        }
        else if(lastMenuState == MenuState.record)
        {
            RecordMenu.SetActive(false);
            AchiveButton.GetComponent<BoxCollider2D>().enabled = false;
            RankingButton.GetComponent<BoxCollider2D>().enabled = false;
        }
        
        if(change == MenuState.firstTitle)
        {
            PollButton.GetComponent<BoxCollider2D>().enabled = true;
            StartButton.GetComponent<BoxCollider2D>().enabled = true;
        }
        else if(change == MenuState.record)
        {
            AchiveButton.GetComponent<BoxCollider2D>().enabled = true;
            RankingButton.GetComponent<BoxCollider2D>().enabled = true;

            RecordMenu.SetActive(true);
        }

        // Both fields are set so that the next change knows which state to turn off.
        thisMenuState = change;
        lastMenuState = change;
    }

    public void AchievePannelOn()
    {
        // Showing one panel hides the other; asking for the panel that is already shown does
        // nothing.
        if(AchievePannel.activeSelf == false)
        {
            RankingPannel.SetActive(false);
            AchievePannel.SetActive(true);
        }
    }

    public void RankingPannelOn()
    {
        if (RankingPannel.activeSelf == false)
        {
            AchievePannel.SetActive(false);
            RankingPannel.SetActive(true);
        }
    }

    /// <summary>
    /// Tdegree drops by the frame time each frame, so the overlay clears in about one second. Once
    /// Tdegree reaches zero, alpha is pinned at exactly 0 and the coroutine ends.
    /// </summary>
    public IEnumerator FadeIn()
    {
        float Tdegree = 1;
        while (true)
        {
            
            Tdegree -= Time.deltaTime;
            if (Tdegree <= 0)
            {
                Fade.color = new Color(1, 1, 1, 0);
                yield break;
            }
            Fade.color = new Color(1, 1, 1, Tdegree);
            yield return null;
        }
    }
    /// <summary>
    /// Mirror of FadeIn: alpha rises by the frame time and is pinned at 1 when it gets there.
    /// </summary>
    public IEnumerator FadeOut()
    {
        float Tdegree = 0;
        while (true)
        {
            Tdegree += Time.deltaTime;
            if (Tdegree >= 1)
            {
                Fade.color = new Color(1, 1, 1, 1);
                yield break;
            }
            Fade.color = new Color(1, 1, 1, Tdegree);
            yield return null;
        }
    }
    /// <summary>
    /// These two methods touch only the first title buttons, not the record menu buttons.
    /// </summary>
    public void OnButtonsCol()
    {
        PollButton.GetComponent<BoxCollider2D>().enabled = true;
        StartButton.GetComponent<BoxCollider2D>().enabled = true;
    }
    public void OffButtonsCol()
    {
        PollButton.GetComponent<BoxCollider2D>().enabled = false;
        StartButton.GetComponent<BoxCollider2D>().enabled = false;
    }
}
