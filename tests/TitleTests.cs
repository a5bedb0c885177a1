/*
 * Tests the title scene end to end through Session. Each test opens its own Session with a fresh
 * temporary save folder, sends typed commands (tap, wait, show, key, down, up) and checks the text
 * they print: objects with their positions, plus sound, scene, banner and leaderboard lines. State
 * is also read through Session's static lookups and from the saved DataManager.txt. The tests run
 * one at a time because Session's assembly attribute turns off parallel runs.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The title scene, from Play's start.</summary>
public class TitleTests
{
    [Fact]
    public void StartFadesInPlaysMusicScrollsWalkersSetsResolutionAsksForBannerAndMakesTheSave()
    {
        using var s = new Session();
        // Do returns only what these commands printed. Lines printed at start-up, such as the
        // music and banner lines, are therefore checked in Printed, which holds everything since
        // the start.
        string first = s.Do("wait 0.1", "show");
        Assert.Contains("Fade (", first);
        Assert.Contains("sound OpBGM", s.Printed);
        Assert.Contains("banner YOUR_AD_UNIT_ID Banner Top", s.Printed);
        // Any instantiated walker prints as its name, ending in "(Clone)", followed by its
        // position.
        Assert.Contains("(Clone) (", first);
        Assert.Equal((960, 1590), (Screen.width, Screen.height));
        Assert.True(File.Exists(Path.Combine(s.Folder, "DataManager.txt")));
        // After seven seconds the fade is gone and the road has scrolled to x 576.
        string later = s.Do("wait 7", "show");
        Assert.DoesNotContain("Fade (", later);
        Assert.Contains("Road (576, 0)", later);
        // Captures the y of every clone, and each must be 32 or -64; if no clone prints,
        // Assert.All has nothing to check and passes.
        Assert.All(Regex.Matches(later, @"\(Clone\) \([-0-9]+, ([-0-9]+)\)"), m => Assert.Contains(m.Groups[1].Value, new[] { "32", "-64" }));
    }

    [Fact]
    public void StartButtonOpensTheTutorialWhileItIsOn()
    {
        using var s = new Session();
        // The tutorial is on by default, so StartButton opens its panel and the scene stays
        // Opening.
        Assert.Contains("TutorialPannel (", s.Do("tap StartButton", "show"));
        Assert.Equal("Opening", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StartButtonWithTheTutorialOffAndLoadLevelLoadTheGame()
    {
        using var s = new Session();
        // TutoButton first turns the tutorial off, so StartButton goes straight to the game.
        Assert.Contains("scene SchoolInner", s.Do("tap TutoButton", "tap StartButton", "show"));
        // A second Session gets its own new folder and so its own default save.
        using var again = new Session();
        Assert.Contains("scene SchoolInner", again.Do("tap LoadLevel", "show"));
    }

    [Fact]
    public void TutorialPagesPlayTheirDemosTurnAndLetsPlayStartsTheGame()
    {
        using var s = new Session();
        // The first page plays its demo and has no left arrow.
        string page1 = s.Do("tap StartButton", "wait 3", "show");
        Assert.Contains("Tutohero (", page1);
        Assert.Contains("sound arrowButtonClip", page1);
        Assert.DoesNotContain("TutoBtnL (", page1);
        // Each TutoBtnR tap turns the page, and the waits let that page's demo sound play.
        Assert.Contains("sound fallInLoveClip", s.Do("tap TutoBtnR", "wait 6"));
        Assert.Contains("sound flameClip", s.Do("tap TutoBtnR", "wait 3"));
        string page4 = s.Do("tap TutoBtnR", "wait 4", "show");
        Assert.Contains("sound hitClip", page4);
        // The last page, state 4, has no right arrow; TutoBtnL steps back to state 3.
        Assert.DoesNotContain("TutoBtnR (", page4);
        Assert.Equal(4, Session.Get<TutorialManager>().TutorialState);
        s.Do("tap TutoBtnL");
        Assert.Equal(3, Session.Get<TutorialManager>().TutorialState);
        Assert.Contains("scene SchoolInner", s.Do("tap LetsPlayUp", "show"));
    }

    [Fact]
    public void TutoButtonAndSeeButtonSwitchTheTutorialAndSaveIt()
    {
        using var s = new Session();
        // The sprite swaps and the save file is rewritten at once.
        Assert.Contains("sprite=TutoOff", s.Do("tap TutoButton", "show"));
        Assert.Contains("TutoOn=False", File.ReadAllText(Path.Combine(s.Folder, "DataManager.txt")));
        // The tutorial is turned back on so that StartButton opens the tutorial panel, where
        // SeeButton turns it off and saves.
        s.Do("tap TutoButton", "tap StartButton");
        Assert.Contains("sprite=SeeButtonDown", s.Do("tap SeeButton", "show"));
        Assert.False(Session.Data.TutoOn);
        Assert.Contains("TutoOn=False", File.ReadAllText(Path.Combine(s.Folder, "DataManager.txt")));
    }

    [Fact]
    public void SoundButtonsMuteMusicOrEffectsSwapSpritesAndSave()
    {
        using var s = new Session();
        string off = s.Do("tap BGMOn", "tap SoundOn", "show");
        Assert.Contains("BGMOff (", off);
        Assert.Contains("SoundOff (", off);
        Assert.DoesNotContain("BGMOn (", off);
        Assert.True(Session.Get<SoundManager>().OpBGM.mute);
        // With effects muted, tapping a button prints no sound line.
        Assert.DoesNotContain("sound", s.Do("tap PollButton"));
        Assert.Contains("BGMOn=False", File.ReadAllText(Path.Combine(s.Folder, "DataManager.txt")));
        // SoundOn unmutes effects, and CloseButton shuts the panel opened above, so PollButton can
        // open it again with its sound.
        Assert.Contains("sound titleButtonClip", s.Do("tap SoundOn", "tap CloseButton", "tap PollButton"));
        Assert.Contains("SEOn=True", File.ReadAllText(Path.Combine(s.Folder, "DataManager.txt")));
    }

    [Fact]
    public void RecordsShowEarnedAchievementsTheirExplanationAndTheRanking()
    {
        using var s = new Session();
        s.Do("wait 0.1");
        // Changes in-memory data directly, without saving: achievement 9 is earned and the top
        // score is 120.
        Session.Data.AddAchievementData(9);
        Session.Data.RankingScores[0] = 120;
        string achieve = s.Do("tap PollButton", "tap AchieveButton", "wait 0.1", "show");
        Assert.Contains("Achieve9 (", achieve);
        Assert.DoesNotContain("Achieve8 (", achieve);
        Assert.Contains("text=\"Catch exactly 7 men\"", s.Do("down Achieve9", "wait 0.3", "show"));
        Assert.DoesNotContain("Catch exactly 7 men", s.Do("up", "wait 0.3", "show"));
        string ranking = s.Do("tap RankingButton", "wait 0.1", "show");
        // Seven places, separated by blank lines, with the ordinals spelled as the game spells
        // them.
        Assert.Contains("text=\"1st 120\\n\\n2ed 0\\n\\n3rd 0\\n\\n4th 0\\n\\n5th 0\\n\\n6th 0\\n\\n7th 0\"", ranking);
        Assert.DoesNotContain("Achieve9 (", ranking);
        Assert.DoesNotContain("RankingButton (", s.Do("tap CloseButton", "show"));
        // The back key closes the open panel with its sound and, unlike at the bare title, opens
        // no exit panel.
        Assert.Contains("sound closeButtonClip", s.Do("tap PollButton", "key Backspace"));
        Assert.DoesNotContain("RankingButton (", s.Do("show"));
        Assert.DoesNotContain("EndPannel (", s.Do("show"));
    }

    [Fact]
    public void ReportsFailBeforeSignInAndWorldRankingSignsInReportsBestScoreAndAchievementsAndShowsTheBoards()
    {
        using var s = new Session();
        s.Do("wait 0.1");
        Session.Data.RankingScores[0] = 230;
        Session.Data.AddAchievementData(8);
        // Before sign-in, Add and Show report nothing and set the button text to "fail".
        string signedOut = s.Do("tap Add", "tap Show", "show");
        Assert.DoesNotContain("leaderboard", signedOut);
        Assert.Matches("GPGSBtnText \\([-0-9]+, 200\\) text=\"fail\"", signedOut);
        // WorldRankingButton signs in, then reports the number of achievements (one) and the best
        // score.
        string world = s.Do("tap PollButton", "tap WorldRankingButton", "wait 0.5", "show");
        Assert.Contains("leaderboard LEADERBOARD_ID_ACHIEVEMENTS 1", world);
        Assert.Contains("leaderboard LEADERBOARD_ID_BEST_SCORE 230", world);
        Assert.Contains("GPGSText (80, 200) text=\"Add sucess\"", world);
        string buttons = s.Do("tap Add", "tap Show", "show");
        Assert.Contains("leaderboard LEADERBOARD_ID 230", buttons);
        Assert.Matches("GPGSBtnText \\([-0-9]+, 200\\) text=\"sucess\"", buttons);
        Assert.Matches("GPGSBtnText \\([-0-9]+, 200\\) text=\"Logined\"", s.Do("tap Login", "show"));
    }

    [Fact]
    public void BackKeyOpensTheExitPanelNoClosesItYesQuits()
    {
        using var s = new Session();
        Assert.Contains("EndPannel (", s.Do("key Backspace", "show"));
        Assert.DoesNotContain("EndPannel (", s.Do("tap NoButtonUP", "show"));
        s.Do("key Backspace", "tap YesButtonUp");
        Assert.True(s.Player.Ended);
    }

    [Fact]
    public void OnAndroidTheEscapeKeyIsTheBackKey()
    {
        // Phone mode treats Escape as the back key and ignores Backspace.
        using var s = new Session(phone: true);
        Assert.DoesNotContain("EndPannel (", s.Do("key Backspace", "show"));
        Assert.Contains("EndPannel (", s.Do("key Escape", "show"));
    }
}
