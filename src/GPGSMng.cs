/*
 * Connects the game to Google Play Games through Unity's Social API. It activates the platform,
 * signs in and out, reports the best score and the unlocked-achievement count to leaderboards, and
 * opens the leaderboard screen. The result of each step is written to both status texts.
 * LogInAddBoard chains sign-in, two score reports and the leaderboard display through coroutines
 * that each wait WaitTime, stopping at the first failure. InitializeGPGS must run first so that
 * Social.Active is the Play Games platform.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;

public class GPGSMng : Singleton<GPGSMng>
{
    public Text text1, text1O;
    /// <summary>
    /// Delay in seconds before each step of the LogInAddBoard chain.
    /// </summary>
    public float WaitTime = 0.1f;

    /// <summary>
    /// Set only by InitializeGPGS, LoginCallBackGPGS and LogoutGPGS; the Authenticate callbacks in
    /// this class leave it unchanged.
    /// </summary>
    public bool bLogin { get; set; }
    public void InitializeGPGS()
    {
        bLogin = false;
        PlayGamesPlatform.Activate();
    }
    
    /// <summary>
    /// If the user is already signed in, this only resets the status texts to "none".
    /// </summary>
    public void LoginGPGS()
    {
        text1.text ="none";
        text1O.text = "none";
        if (!Social.localUser.authenticated)
        {

            Social.localUser.Authenticate((bool success) =>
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
    /// <summary>
    /// Reports the best score and opens the leaderboard immediately, without waiting for the
    /// report's callback.
    /// </summary>
    public void LoginCallBackGPGS(bool result)
    {
        // 로그인 결과 저장 
        bLogin = result;


        if (result)
        {

            Social.ReportScore(Singleton<DataManager>.GetInstance.RankingScores[0], "LEADERBOARD_ID_SCORE", (bool success) =>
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

            Social.ShowLeaderboardUI();                 // ShowLeaderboardUI() 함수는 가장 최근에 점수가 추가된 리더보드를 보여줍니다.

            // 일일이 리더보드를 지정해서 확인하고 싶다면 ShowLeaderboardUI(리더보드ID)와 같이 입력합니다.

            // 리더보드가 1개만 있다면 ShowLeaderboardUI()로 간편히 확인이 가능합니다.

        }
    }

    // 로그아웃
    public void LogoutGPGS()
    {
        // Sign-out casts Social.Active to PlayGamesPlatform, so it relies on InitializeGPGS having
        // activated that platform.
        if (Social.localUser.authenticated)
        {

            ((PlayGamesPlatform)Social.Active).SignOut();
            bLogin = false;
        }
    }

    // 리더보드의 프로필 사진 가져오기
    public Texture2D GetImageGPGS()
    {
        // Both getters return null while nobody is signed in.
        if (Social.localUser.authenticated)
        {
            return Social.localUser.image;
        }
        else
        {
            return null;
        }
    }

    // 리더보드의 닉네임 가져오기
    public string GetNameGPGS()
    {
        if (Social.localUser.authenticated)
        {
            return Social.localUser.userName;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// An already signed-in user skips authentication and goes straight to the score report.
    /// </summary>
    public void LogInAddBoard()
    {
        print("로그인하세요");
        if (!Social.localUser.authenticated)
        {

            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    text1.text = "Login sucess";
                    text1O.text = "Login sucess";
                    if (text1)
                    {
                        StartCoroutine(AddScore());
                    }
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

    private IEnumerator AddScore()
    {
        yield return new WaitForSeconds(WaitTime);
        // Reports RankingScores[0], the best stored score, rather than the last run's Score; the
        // next step starts only on success.
        Social.ReportScore(Singleton<DataManager>.GetInstance.RankingScores[0], "LEADERBOARD_ID_BEST_SCORE", (bool success) =>
        {
            if (success)
            {
                text1.text = "Add sucess";
                text1O.text = "Add sucess";

                StartCoroutine(AddAchieve());
            }
            else
            {
                text1.text = "Add fail";
                text1O.text = "Add fail";
            }
        });
    }

    private IEnumerator AddAchieve()
    {
        yield return new WaitForSeconds(WaitTime);
        // The achievement leaderboard receives the number of unlocked achievements as its score.
        Social.ReportScore(Singleton<DataManager>.GetInstance.MyAchievementDatas.Count, "LEADERBOARD_ID_ACHIEVEMENTS", (bool success) =>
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
    
    private IEnumerator ShowLeaderBoard()
    {
        yield return new WaitForSeconds(WaitTime);
        Social.ShowLeaderboardUI();
    }

    private void Show()
    {
        print("보여주세요");
        Social.ShowLeaderboardUI();
    }

    /// <summary>
    /// Reports the best score to the same board as LoginCallBackGPGS, with status texts, but does
    /// not open the leaderboard.
    /// </summary>
    private void AddScores()
    {
        print("추가해주세요");
        Social.ReportScore(Singleton<DataManager>.GetInstance.RankingScores[0], "LEADERBOARD_ID_SCORE", (bool success) =>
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
