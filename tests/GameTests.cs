/*
 * Drives the game scene through Session from the title and checks walking, the beam and catches,
 * battles with rival girls and the leader girl, fever mode, moving between floors, when men
 * appear, and scoring at the time-over door. Each test opens at least one fresh Session, starts a
 * round, steers it with Do commands and reads state from Session.Game, Session.Heroine and
 * Session.Data. Helpers such as StartBattle, BeamInLeadersWatch, WalkToGate and TimeOver bring a
 * round to a set point and assert that it was reached, so a broken step fails inside the helper.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The game scene, reached from Play's start.</summary>
public class GameTests
{
    static float X { get { return Session.Heroine.transform.position.x; } }

    [Fact]
    public void RoundStartResetsDataPlaysMusicFadesInHoldsTheArrowsAndTurnsTheClock()
    {
        using var s = new Session();
        Session.Data.Score = 99;
        // TutoButton is tapped before StartButton, and the right arrow is tapped at 0.5 s, while
        // Fade is still showing.
        string start = s.Do("tap TutoButton", "tap StartButton", "wait 0.5", "tap RightArrowButton", "show");
        Assert.Contains("sound BGM", start);
        Assert.Contains("Fade (", start);
        Assert.Equal(0, Session.Data.Score);
        // She has not moved, because the arrows are held during the fade; HoldArrowButton is clear
        // by 1.1 s.
        Assert.Equal(0, X);
        string later = s.Do("wait 0.6", "show");
        Assert.False(Session.Get<Button>().HoldArrowButton);
        Assert.DoesNotContain("Fade (", later);
        // The minute hand shows sprite 0 at 1.1 s and sprite 1 by 10.6 s.
        Assert.Contains("MinuteImage (120, 240) sprite=0", later);
        Assert.Contains("MinuteImage (120, 240) sprite=1", s.Do("wait 9.5", "show"));
    }

    [Fact]
    public void ArrowButtonsTurnHerAndTheCameraFollows()
    {
        using var s = new Session();
        s.StartGame();
        s.Do("tap RightArrowButton", "wait 1");
        float x = X;
        // One second of walking moves her 25 to 35 units, and the camera's x follows hers exactly.
        Assert.InRange(x, 25, 35);
        Assert.Equal(x, Camera.main.transform.position.x);
        Assert.Contains("sound arrowButtonClip", s.Do("tap LeftArrowButton", "wait 1"));
        // The left arrow reverses her at the same pace, about 30 units back in a second.
        Assert.InRange(X, x - 35, x - 25);
        Assert.True(Session.Heroine.HeroineAnim.GetBool("LeftWalk"));
    }

    [Fact]
    public void OnAPhoneTouchesWorkTheButtons()
    {
        using var s = new Session(phone: true);
        s.StartGame();
        string touched = s.Do("tap RightArrowButton", "wait 1", "show");
        Assert.InRange(X, 25, 35);
        Assert.Contains("TouchCount (", touched);
        // Holding LowerHitButton shows touch 0 on its collider and puts her in LowerLoveAttack;
        // releasing returns her to Walking.
        Assert.Contains("text=\"0: LowerHitButton (UnityEngine.BoxCollider2D)\\n1: \"", s.Do("down LowerHitButton", "show"));
        Assert.Equal(Heroine.ActionState.LowerLoveAttack, Session.Heroine.HeroineState);
        s.Do("up");
        Assert.Equal(Heroine.ActionState.Walking, Session.Heroine.HeroineState);

        using var battle = new Session(phone: true);
        StartBattle(battle);
        // A battle played with touches must log no exception.
        Assert.DoesNotContain("Exception", battle.Logged);
    }

    [Fact]
    public void BeamShocksAManWhoseGaugeFillsAndWhoFollowsHerWithHisScore()
    {
        using var s = new Session();
        s.StartGame();
        s.Do("tap RightArrowButton", "wait 1.5");
        // After 1.5 s walking right a man is already in the beam's view, as SeeOneMan shows.
        string catching = s.Do("down UpperHitButton", "wait 0.1", "show");
        Assert.Contains("sound Lazer", catching);
        Assert.Contains("LoveBeam (", catching);
        Assert.True(Session.Heroine.SeeOneMan);
        // The beam must be held until the catch, which has to come within 4 s.
        Assert.True(s.WaitUntil(() => Session.Game.manCount == 1, 4));
        string caught = s.Do("up", "wait 1", "show");
        Man man = Session.Heroine.CatchedManList.Single().GetComponent<Man>();
        Assert.Contains("ScoreText (", caught);
        // The score text is padded with zeros to five digits, so a score of 10 shows as 00010, and
        // a text reads :01 after this first catch.
        Assert.Contains("text=\"" + man.manScore.ToString().PadLeft(5, '0') + "\"", caught);
        Assert.Contains("text=\":01\"", caught);
        Assert.Equal("FeverGageFill", Session.Game.FeverGage[0].sprite.name);
        Assert.Contains("sound fallInLoveClip", s.Printed);
        s.Do("wait 2");
        // Two seconds later the man trails 18 to 20 units behind her.
        Assert.InRange(X - man.transform.position.x, 18, 20);
    }

    /// <summary>She walks left and beams the man whom two girls love; returns him.</summary>
    static Man StartBattle(Session s)
    {
        s.StartGame();
        s.Do("tap LeftArrowButton", "wait 1.5");
        Assert.True(s.BeamUntil(() => Session.Heroine.HeroineState == Heroine.ActionState.Battle, 10));
        s.Do("wait 0.7");
        return Object.FindObjectsOfType(typeof(Man)).Cast<Man>().Single(m => m.ManState == Man.ManAction.Shocked);
    }

    [Fact]
    public void RivalGirlsFightForTheManAndTapsWinHimWithTheirScores()
    {
        using var s = new Session();
        StartBattle(s);
        Assert.Contains("Tap (", s.Do("show"));
        Assert.Contains("sound claClip", s.Printed);
        // Fifteen taps win the man; the expected score of 50 is written as 10 + 20 + 20, and
        // SwingCount goes to 2.
        for (int i = 0; i < 15; i++) s.Do("tap Tap");
        s.Do("wait 3");
        Assert.Equal(10 + 20 + 20, Session.Game.score);
        Assert.Equal("ManFlower1", Session.Heroine.CatchedManList.Single().name);
        Assert.Equal(Heroine.ActionState.Walking, Session.Heroine.HeroineState);
        Assert.Equal(2, Session.Data.SwingCount);
    }

    [Fact]
    public void LosingTheBattleGivesTheManToAGirlAndStunsHer()
    {
        using var s = new Session();
        Man man = StartBattle(s);
        // Without taps the battle is lost within 3 s: the hit sound plays, Confusing shows, and
        // she holds no man and no score.
        string lost = s.Do("wait 3", "show");
        Assert.Contains("sound hitClip", lost);
        Assert.Contains("Confusing (", lost);
        Assert.Empty(Session.Heroine.CatchedManList);
        Assert.Equal(0, Session.Game.score);
        s.Do("wait 3");
        // By 6 s the man is gone and her stun is over.
        Assert.True(man == null);
        Assert.False(Session.Heroine.Confusing.activeSelf);
    }

    /// <summary>She walks left into the leader's watch and holds the beam on the bald man there.</summary>
    static void BeamInLeadersWatch(Session s, float walk)
    {
        s.StartGame();
        s.Do("tap LeftArrowButton", "wait " + walk, "down UpperHitButton", "wait 0.1");
        Assert.True(Session.Heroine.SeeOneMan);
    }

    [Fact]
    public void LeaderGirlRunsAtHerAndACatchWhileSheRunsGivesThirty()
    {
        using var s = new Session();
        // A 10 s walk left puts the catch before the leader reaches her; the 15 s walk in the next
        // test lets the leader reach her.
        BeamInLeadersWatch(s, 10);
        Assert.True(s.WaitUntil(() => Session.Get<GirlLeader>().running, 3));
        Assert.True(s.WaitUntil(() => Session.Game.manCount == 1, 6));
        s.Do("wait 0.1");
        // The expected 40 is the thirty of a catch during the run plus 10.
        Assert.Equal(30 + 10, Session.Game.score);
        Assert.Contains("sound explosionClip", s.Printed);
    }

    [Fact]
    public void LeaderGirlReachingHerStunsHerButInFeverSheIsBlownAway()
    {
        using var s = new Session();
        BeamInLeadersWatch(s, 15);
        Assert.True(s.WaitUntil(() => Session.Heroine.Confusing.activeSelf, 4));
        Assert.False(Session.Get<GirlLeader>().running);

        using var fever = new Session();
        BeamInLeadersWatch(fever, 15);
        // FeverMode is switched on directly rather than by seven catches; the leader then loses
        // her collider, the explosion plays and she is not stunned.
        Session.Game.FeverMode = true;
        Assert.True(fever.WaitUntil(() => !Session.Get<GirlLeader>().GetComponent<BoxCollider2D>().enabled, 4));
        Assert.Contains("sound explosionClip", fever.Printed);
        Assert.False(Session.Heroine.Confusing.activeSelf);
    }

    [Fact]
    public void SevenCatchesStartTheFeverThatSpeedsUpAndLastsTwentySeconds()
    {
        using var s = new Session();
        s.StartGame();
        s.Do("tap RightArrowButton");
        Assert.True(s.Catch(7));
        Assert.True(Session.Game.FeverMode);
        Assert.Contains("sound feverOnClip", s.Printed);
        s.Do("wait 3");
        Assert.Equal(1.2f, Session.Get<SoundManager>().BGM.pitch);
        Assert.Equal(2.5f, Session.Heroine.BeamSpeed);
        Assert.Equal(10, Session.Heroine.BattleSpeed);
        // After 23 s in all, past the twenty seconds of fever, fever is off and pitch and beam
        // speed are back to 1 and 1.5.
        s.Do("wait 20");
        Assert.False(Session.Game.FeverMode);
        Assert.Equal(1f, Session.Get<SoundManager>().BGM.pitch);
        Assert.Equal(1.5f, Session.Heroine.BeamSpeed);
    }

    [Fact]
    public void FeverGaugeShowsTheTimeLeftHeartByHeart()
    {
        using var s = new Session();
        s.StartGame();
        // With 10 of 20 seconds left, half of the seven hearts stay: 3.5 hearts, so three show
        // sprite 7, the fourth the half sprite 3 and the rest 0.
        Session.Game.FeverModeHeartChange(10, 20);
        string[] sprites = Session.Game.FeverGage.Select(g => g.sprite.name).ToArray();
        Assert.Equal(new[] { "FeverGage7", "FeverGage7", "FeverGage7", "FeverGage3", "FeverGage0", "FeverGage0", "FeverGage0" }, sprites);
        Session.Game.FeverModeHeartChange(20, 20);
        Assert.All(Session.Game.FeverGage, g => Assert.Equal("FeverGage7", g.sprite.name));
    }

    /// <summary>Walks right from the start into the 1F gate at the right end.</summary>
    static string WalkToGate(Session s)
    {
        s.Do("tap RightArrowButton");
        // From the start she reaches the right-end gate within 16 s, when UpperFloorText turns on.
        Assert.True(s.WaitUntil(() => Session.Game.UpperFloorText.enabled, 16));
        return s.Do("show");
    }

    [Fact]
    public void AtAGateTheFloorChoiceShowsAndAHitButtonClimbsWithTheFollowers()
    {
        using var s = new Session();
        s.StartGame();
        s.Do("tap RightArrowButton", "wait 0.5");
        Assert.True(s.Catch(1));
        // On 1F only going up is offered: the 2f sprite shows and LowerFloorText stays off.
        Assert.Contains("sprite=2f", WalkToGate(s));
        Assert.False(Session.Game.LowerFloorText.enabled);
        s.Do("tap UpperHitButton", "wait 1.5");
        Assert.Equal(2, Session.Game.floor);
        // Floor 2 lies at y 400, and the follower climbs with her.
        Assert.Equal(400, Session.Heroine.transform.position.y);
        Assert.Equal(400, Session.Heroine.CatchedManList.Single().transform.position.y);
        Assert.True(Session.Get<Button>().LeftButtoning);
    }

    [Fact]
    public void StairsGoDownAndFromTheFourthFloorDownToTheThirdAndTurningBackCancels()
    {
        using var s = new Session();
        s.StartGame();
        WalkToGate(s);
        s.Do("tap LeftArrowButton", "wait 0.5");
        Assert.False(Session.Game.UpperFloorText.enabled);
        Assert.True(X < 420);
        // Each pass walks right to the next gate and climbs with UpperHitButton, from floor 2 up
        // to floor 4.
        for (int floor = 2; floor <= 4; floor++)
        {
            s.Do("tap RightArrowButton");
            Assert.True(s.WaitUntil(() => Session.Game.UpperFloorText.enabled || Session.Game.LowerFloorText.enabled, 3));
            s.Do("tap UpperHitButton", "wait 1.5");
            Assert.Equal(floor, Session.Game.floor);
        }
        s.Do("tap RightArrowButton");
        Assert.True(s.WaitUntil(() => Session.Game.LowerFloorText.enabled, 3));
        Assert.False(Session.Game.UpperFloorText.enabled);
        s.Do("tap LowerHitButton", "wait 1.5");
        Assert.Equal(3, Session.Game.floor);
        // Floor 3 is at y 800, 400 above floor 2.
        Assert.Equal(800, Session.Heroine.transform.position.y);
        s.Do("tap RightArrowButton");
        Assert.True(s.WaitUntil(() => Session.Game.LowerFloorText.enabled, 3));
        s.Do("tap LowerHitButton", "wait 1.5");
        Assert.Equal(2, Session.Game.floor);
        Assert.Equal(400, Session.Heroine.transform.position.y);
    }

    [Fact]
    public void MenAppearAtTheirTimeTheLeaderAfterThreeSportsMenAndTheScheduleIsListed()
    {
        using var s = new Session();
        s.StartGame();
        HumanStarter timed = Object.FindObjectsOfType(typeof(HumanStarter)).Cast<HumanStarter>().Single(h => h.StartTime == 5);
        HumanStarter leader = Object.FindObjectsOfType(typeof(HumanStarter)).Cast<HumanStarter>().Single(h => h.name == "ManLeader");
        s.Do("wait 2.5");
        // The starter timed for 5 s is still hidden at 2.5 s and shown by 5.5 s, when the Gen2F
        // list names ManBald and Man2.
        Assert.False(timed.GetComponent<SpriteRenderer>().enabled);
        Assert.Contains("Gen2F (", s.Do("wait 3", "show").Split('\n').Single(l => l.Contains("text=\"ManBald\\nMan2\\n\"")));
        Assert.True(timed.GetComponent<SpriteRenderer>().enabled);
        s.Do("wait 10");
        Assert.True(timed == null);
        Assert.False(leader.GetComponent<SpriteRenderer>().enabled);
        s.Do("tap RightArrowButton");
        while (Session.Data.ManSportsCount < 3) Assert.True(s.Catch(1));
        s.Do("wait 0.1");
        Assert.True(leader.GetComponent<SpriteRenderer>().enabled);
    }

    /// <summary>Jumps the clock to a second before time-over, by the debug count the title button reads.</summary>
    static void TimeOver(Session s)
    {
        // Without this count the same button goes back to the title, as
        // GoTitleButtonTwoReturnsToTheTitle shows.
        Session.Game.CClickCount = 7;
        s.Do("tap GoTitleButton2");
        Assert.Equal("SchoolInner", SceneManager.GetActiveScene().name);
        // The time-over sound comes within 1.5 s, and the 5 s wait gives her time to reach the
        // score door.
        Assert.Contains("sound timeOverClip", s.Do("wait 1.5"));
        s.Do("wait 5");
    }

    [Fact]
    public void AtTimeOverSheIsTakenToTheScoreDoorWhereEachFollowerScoresAndTheLastEndsTheRound()
    {
        using var s = new Session();
        s.StartGame();
        s.Do("tap RightArrowButton");
        Assert.True(s.Catch(2));
        int score = Session.Game.score;
        TimeOver(s);
        Assert.Equal(-249, Session.Heroine.transform.position.y);
        Assert.Contains("X2Button (", s.Do("show"));
        s.Do("down X2Button");
        // Holding X2Button doubles her speed from 15 to 30, and only while it is held.
        Assert.Equal(30, Session.Heroine.speed);
        s.Do("up");
        Assert.Equal(15, Session.Heroine.speed);
        Assert.True(s.WaitUntil(() => SceneManager.GetActiveScene().name == "EndingScene", 20));
        // Two followers add 2 to the round's score, one each, and both count as caught men.
        Assert.Equal(score + 2, Session.Data.Score);
        Assert.Equal(2, Session.Data.CatchMansCount);
    }

    [Fact]
    public void FollowersOfTheSameKindInARowScoreACombo()
    {
        using var s = new Session();
        s.StartGame();
        s.Do("tap RightArrowButton");
        while (Session.Data.ManSportsCount < 2) Assert.True(s.Catch(1));
        int score = Session.Game.score, caught = Session.Game.manCount;
        TimeOver(s);
        // Two sports men in a row give a Combo of 2 and at least 3 points at the door.
        Assert.True(s.WaitUntil(() => Session.Game.score >= score + 3, 15));
        Assert.Contains("sound comboScoreUpClip", s.Printed);
        Assert.Equal(2, Session.Get<ScoreDoor>().Combo);
    }

    [Fact]
    public void SheAloneAtTheScoreDoorEndsTheRound()
    {
        using var s = new Session();
        s.StartGame();
        // A short walk left catches nobody, so she reaches the door alone and ending 0 follows.
        s.Do("tap LeftArrowButton", "wait 0.1");
        TimeOver(s);
        Assert.True(s.WaitUntil(() => SceneManager.GetActiveScene().name == "EndingScene", 15));
        Assert.Equal(0, Session.Data.EndNum);
    }

    [Fact]
    public void GoTitleButtonTwoReturnsToTheTitle()
    {
        using var s = new Session();
        s.StartGame();
        // CClickCount is left unchanged here, so GoTitleButton2 leaves for the title and its
        // music.
        string back = s.Do("tap GoTitleButton2", "wait 0.1", "show");
        Assert.Contains("scene Opening", back);
        Assert.Contains("sound OpBGM", back);
    }
}
