/*
 * Plays rounds through Session up to the ending scene and checks what DataManager derives from the
 * catches: the ending number, the achievements in the order they are awarded, the top-seven
 * ranking, and the texts, buttons and sounds each ending shows. Every test opens its own Session
 * in a using scope and reads the static Session.Data. Commands such as tap, wait and show go to Do
 * as strings, and the text that show returns is searched for names, sprites, sounds and quoted
 * texts.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The ending scene, and the saved data.</summary>
public class EndingTests
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>A round from the title with the given catches, to the ending scene.</summary>
    static void PlayRound(Session s, int catches)
    {
        s.StartGame();
        s.Do("tap RightArrowButton");
        Assert.True(s.Catch(catches));
        // A CClickCount of 7 makes GoTitleButton2 move the clock to just before time-over instead
        // of leaving for the title, so the round ends and EndingScene follows within 30 s.
        Session.Game.CClickCount = 7;
        s.Do("tap GoTitleButton2");
        Assert.True(s.WaitUntil(() => Scene == "EndingScene", 30));
    }

    [Fact]
    public void EndingWorksOutTheEndingPlaysItAndClosesWithScoreRecordAndAchievement()
    {
        using var s = new Session();
        PlayRound(s, 1);
        int score = Session.Data.Score;
        Assert.Equal(1, Session.Data.EndNum);
        // One catch with no other counts gives ending 1 and the single achievement 8, as in the
        // second theory row.
        Assert.Equal(new[] { 8 }, Session.Data.MyAchievementDatas);
        string playing = s.Do("wait 2", "show");
        Assert.Equal(score, Session.Data.RankingScores[0]);
        Assert.Contains("EndHeroine (", playing);
        Assert.Contains("SkipButton (", playing);
        string closed = s.Do("wait 9", "show");
        // The closing text grows by one paragraph per event, in this order: the score, then the
        // record, then the new achievement, each followed by a blank line.
        Assert.Contains("text=\"YOU SCORED " + score + "!\\n\\nYOU SET A RECORD!\\n\\nYOU GET A NEW ACHIEVEMENT!\\n\\n\"", closed);
        Assert.Contains("RetryButton (", closed);
        Assert.Contains("sound youScoredClip", closed);
        Assert.Contains("scene SchoolInner", s.Do("tap RetryButton", "show"));
    }

    [Fact]
    public void NoCatchPlaysTheFirstEndingWithFallingLeavesAndGoTitleReturns()
    {
        using var s = new Session();
        PlayRound(s, 0);
        string leaves = s.Do("wait 1", "show");
        Assert.Contains("Leaves(Clone) (", leaves);
        Assert.DoesNotContain("SkipButton (", leaves);
        Assert.Contains("sprite=FallRoad", leaves);
        Assert.Contains("text=\"YOU SCORED 0!\\n\\nYOU GET A NEW ACHIEVEMENT!\\n\\n\"", s.Do("wait 5", "show"));
        // 21 s into the ending the leaves still fall around the view: at least one clone's printed
        // x lies within 160 of the camera's x.
        Assert.Contains(Regex.Matches(s.Do("wait 15", "show"), @"Leaves\(Clone\) \(([-0-9]+), "), m => Math.Abs(int.Parse(m.Groups[1].Value) - Camera.main.transform.position.x) <= 160);
        Assert.Contains("scene Opening", s.Do("tap GoTitleButton", "show"));
    }

    /// <summary>
    /// Each row gives the men, bald, flower1, flower2, leader and swing counts, then the ending and
    /// the achievements in the order they are added. Seven men alone give ending 1 with 12 then 9,
    /// and six men, two bald and 25 swings give ending 2 with 13 then 4.
    /// </summary>
    [Theory]
    [InlineData(0, 0, 0, 0, 0, 0, 0, new[] { 0 })]
    [InlineData(1, 0, 0, 0, 0, 0, 1, new[] { 8 })]
    [InlineData(7, 0, 0, 0, 0, 0, 1, new[] { 12, 9 })]
    [InlineData(6, 2, 0, 0, 0, 25, 2, new[] { 13, 4 })]
    [InlineData(18, 2, 1, 1, 0, 0, 3, new[] { 14 })]
    [InlineData(21, 2, 1, 1, 1, 0, 4, new[] { 15, 10 })]
    [InlineData(2, 2, 0, 0, 0, 0, 1, new[] { 12, 11 })]
    public void EachEndingAndItsAchievementsFollowTheCatches(int men, int bald, int flower1, int flower2, int leader, int swings, int ending, int[] achievements)
    {
        using var s = new Session();
        DataManager data = Session.Data;
        data.DataClear();
        data.Score = 0;
        (data.CatchMansCount, data.ManBaldCount, data.ManFlower1Count, data.ManFlower2Count, data.ManLeaderCount, data.SwingCount) = (men, bald, flower1, flower2, leader, swings);
        data.AchievementFilter();
        s.Do("wait 0.2");
        Assert.Equal(ending, data.EndNum);
        Assert.Equal(achievements, data.MyAchievementDatas);
        Assert.Equal(achievements.Length, data.AchieveCount);
        Assert.Contains("MyAchieveCount=" + achievements.Length, File.ReadAllText(Path.Combine(s.Folder, "DataManager.txt")));
    }

    [Fact]
    public void RankingKeepsTheTopSevenInOrder()
    {
        using var s = new Session();
        DataManager data = Session.Data;
        foreach (int score in new[] { 50, 70, 60, 10, 20, 30, 40 }) data.AddRankingData(score);
        // Scores are kept highest first, and once seven are held a new one must beat the lowest:
        // 45 enters between 50 and 40 and pushes out 10.
        Assert.Equal(new[] { 70, 60, 50, 40, 30, 20, 10 }, data.RankingScores);
        data.AddRankingData(45);
        Assert.Equal(new[] { 70, 60, 50, 45, 40, 30, 20 }, data.RankingScores);
        // A score already held, such as 60 or 20, is not added twice, and 5 is below the lowest
        // kept, so nothing changes.
        data.AddRankingData(60);
        data.AddRankingData(20);
        data.AddRankingData(5);
        Assert.Equal(new[] { 70, 60, 50, 45, 40, 30, 20 }, data.RankingScores);
        // The file numbers ranks from 0, so Rank.3 is the fourth score, 45.
        Assert.Contains("Rank.3=45", File.ReadAllText(Path.Combine(s.Folder, "DataManager.txt")));
    }

    [Fact]
    public void SkipJumpsToTheCloseAndNoRecordIsToldBelowTheBest()
    {
        using var s = new Session();
        // A best of 1000 and achievement 8 already held mean the closing text tells neither a
        // record nor a new achievement.
        Session.Data.RankingScores[0] = 1000;
        Session.Data.AddAchievementData(8);
        PlayRound(s, 1);
        string skipped = s.Do("wait 0.5", "tap SkipButton", "show");
        Assert.Contains("text=\"YOU SCORED " + Session.Data.Score + "!\\n\\n\"", skipped);
        Assert.Contains("RetryButton (", skipped);
        Assert.DoesNotContain("SkipButton (", skipped);
        Assert.InRange(Session.Get<End1>().Heroine.transform.position.x, 0, 1);
    }

    [Fact]
    public void CarpetEndingsWalkInPauseAndCloseOrSkip()
    {
        foreach ((int number, Type type) in new[] { (2, typeof(End2)), (3, typeof(End4)), (4, typeof(End5)) })
        {
            using var s = new Session();
            Session.Data.EndNum = number;
            SceneManager.LoadScene("EndingScene");
            string walking = s.Do("wait 2", "show");
            Assert.Contains("RedCarpet (", walking);
            Assert.Equal(number == 4, walking.Contains("Particles ("));
            Component ending = (Component)UnityEngine.Object.FindObjectOfType(type);
            GameObject heroine = (GameObject)type.GetField("Heroine").GetValue(ending);
            s.Do("wait 4");
            // At 6 s she stands at x 0, and by 11 s she is past x 50 with RetryButton shown: she
            // pauses between walking in and the close.
            Assert.Equal(0, heroine.transform.position.x);
            Assert.Contains("RetryButton (", s.Do("wait 5", "show"));
            Assert.True(heroine.transform.position.x > 50);

            using var skip = new Session();
            Session.Data.EndNum = number;
            SceneManager.LoadScene("EndingScene");
            Assert.Contains("text=\"YOU SCORED 0!\\n\\n\"", skip.Do("wait 0.02", "tap SkipButton", "show"));
        }
    }

    [Fact]
    public void SettingsRankingAndAchievementsSurviveARestart()
    {
        // The save lives in a fresh temp folder so that the second Session loads what the first
        // wrote, and finally removes the folder even when an assertion fails.
        string folder = Path.Combine(Path.GetTempPath(), "play-test-" + Guid.NewGuid().ToString("N"));
        try
        {
            int score;
            using (var s = new Session(folder))
            {
                s.Do("tap BGMOn");
                PlayRound(s, 1);
                score = Session.Data.Score;
                s.Do("wait 1");
            }
            using var again = new Session(folder);
            Assert.False(Session.Data.TutoOn);
            Assert.False(Session.Data.BGMOn);
            Assert.Equal(new[] { 8 }, Session.Data.MyAchievementDatas);
            string title = again.Do("tap PollButton", "tap RankingButton", "wait 0.1", "show");
            Assert.Contains("sprite=TutoOff", title);
            Assert.Contains("BGMOff (", title);
            Assert.Contains("text=\"1st " + score + "\\n", title);
            Assert.Contains("Achieve8 (", again.Do("tap AchieveButton", "wait 0.1", "show"));
        }
        finally
        {
            Directory.Delete(folder, true);
        }
    }
}
