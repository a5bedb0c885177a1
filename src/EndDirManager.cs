/*
 * Runs the ending scene: on Start it registers itself with DataManager, adds the current score to
 * the ranking, fades the screen in and activates the ending chosen by EndNum. Closing hands off to
 * DataManager's PopUP coroutine with isSkip; the Add…Text methods append the same line, with a
 * sound, to both closing texts, and EndButtonsOn reveals the retry and title buttons.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class EndDirManager : Singleton<EndDirManager>
{

    public TextMeshPro closingText;
    public TextMeshPro closingTextO;
    public int Rimsi = 0;
    public SpriteRenderer Fade;

    /// <summary>
    /// Indexed by DataManager's EndNum, so it needs an entry for every ending number.
    /// </summary>
    public GameObject[] EndingList;
    public GameObject EndScene;

    public GameObject SkipButton;
    public GameObject RetryButton;
    public GameObject GoTitleButton;

    void Awake()
    {
    }

    void Start()
    {
        Singleton<DataManager>.GetInstance.EndManager = this;
        Singleton<DataManager>.GetInstance.AddRankingData(Singleton<DataManager>.GetInstance.Score);

        StartCoroutine(FadeIn());
        Starter(Singleton<DataManager>.GetInstance.EndNum);
    }

    public IEnumerator FadeIn()
    {
        float Tdegree = 1;

        while(true)
        {
            // Alpha drops by frame time starting from 1, so the fade lasts about one second.
            Tdegree -= Time.deltaTime;
            if(Tdegree <= 0)
            {
                Fade.color = new Color(1, 1, 1, 0);
                yield break;
            }
            Fade.color = new Color(1, 1, 1, Tdegree);
            yield return null;
        }
    }

    public void Starter(int EndingNum)
    {
        EndingList[EndingNum].SetActive(true);
    }

    public void Closing(bool isSkip)
    {
        StartCoroutine(Closings(isSkip));
    }

    public IEnumerator Closings(bool isSkip)
    {
        // The coroutine is started on DataManager, so it belongs to that object, and Closings
        // waits here until it finishes.
        yield return Singleton<DataManager>.GetInstance.StartCoroutine("PopUP", isSkip);
    }

    public void AddAchievemnetText()
    {
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.achieveClip);
        closingText.text += "YOU GET A NEW ACHIEVEMENT!\n\n";
        closingTextO.text += "YOU GET A NEW ACHIEVEMENT!\n\n";
    }

    public void AddScoreText(int score)
    {
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.youScoredClip);
        closingText.text += "YOU SCORED " + score + "!\n\n";
        closingTextO.text += "YOU SCORED " + score + "!\n\n";
    }

    public void AddSetRecordText()
    {
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.achieveClip);
        closingText.text += "YOU SET A RECORD!\n\n";
        closingTextO.text += "YOU SET A RECORD!\n\n";
    }

    public void StartSkip()
    {
        EndScene.SendMessage("StartSkip");
    }

    public void EndButtonsOn()
    {
        RetryButton.SetActive(true);
        GoTitleButton.SetActive(true);
    }
}
