/*
 * Drives leaderboard actions through Unity's Social API, choosing the action from this
 * GameObject's name when clicked: Login, Show or Add. Login authenticates if needed, then after
 * 0.2 s reports the top ranking score and, on success, after another 0.2 s opens the leaderboard
 * UI. Each step writes its result into both text1 and text1O.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System.Collections;

public class GPGSBtn : MonoBehaviour {
    public Text text1;
    public Text text1O;

    void Start()
    {
        // Each button's Start asks GPGSMng to initialize.
        Singleton<GPGSMng>.GetInstance.InitializeGPGS();
    }

    void OnMouseDown()
    {
        if (name == "Login")
            LogIn();
        else if (name == "Show")
            Show();
        else if (name == "Add")
            AddScores();
    }

    public void LogIn()
    {
        print("로그인하세요");
        // An already authenticated user skips Authenticate and goes straight to reporting.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    text1.text = "Login sucess";
                    text1O.text = "Login sucess";
                    StartCoroutine(AddScore());
                }
                else
                {
                    text1.text = "Login fail";
                    text1O.text = "Login fail";
                }
            });
        }
        else
        {
            text1.text = "Logined";
            text1O.text = "Logined";
            StartCoroutine(AddScore());
        }
    }

    IEnumerator AddScore()
    {
        yield return new WaitForSeconds(0.2f);
        // Reports RankingScores[0], so DataManager's ranking list must hold at least one score.
        Social.ReportScore(Singleton<DataManager>.GetInstance.RankingScores[0], "LEADERBOARD_ID", (bool success) =>
        {
            if (success)
            {
                text1.text = "Add sucess";
                text1O.text = "Add sucess";
                StartCoroutine(ShowLeaderBoard());
            }
            else
            {
                text1.text = "Add fail";
                text1O.text = "Add fail";
            }
        });
    }

    IEnumerator ShowLeaderBoard()
    {
        yield return new WaitForSeconds(0.2f);
        Social.ShowLeaderboardUI();
    }

    void Show()
    {
        print("보여주세요");
        Social.ShowLeaderboardUI();
    }

    void AddScores()
    {
        print("추가해주세요");
        // Reports the same score as AddScore but only writes the status, without opening the
        // leaderboard.
        Social.ReportScore(Singleton<DataManager>.GetInstance.RankingScores[0], "LEADERBOARD_ID", (bool success) =>
        {
            if (success)
            {
                text1.text = "sucess";
                text1O.text = "sucess";
            }
            else
            {
                text1.text = "fail";
                text1O.text = "fail";
            }
        });
    }
}
