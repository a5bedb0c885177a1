/*
 * Builds the scenes and prefabs entirely from code. Compose, installed as the host's composer,
 * picks a builder by scene name, and Prefabs, run once before the first scene, registers the
 * walkers, score and explosion and marks the leaves and four tutorial pages. Each builder makes
 * objects with Make's helpers and wires the scripts' fields to the children they drive, through
 * setter callbacks or, for private fields, by reflection. The tutorial pages and leaves are kept
 * in static fields, so Opening and EndingScene need Prefabs to have run first.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using static Make;

/// <summary>
/// The scenes and prefabs composed in code, as the engine's scene files would hold them: just the
/// objects, components and field values that the scripts look up or bind. Art is a blank
/// placeholder sprite named after its object.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Each name serves twice: as the prefab path "Prefab/" plus the name, and as the random pool
    /// the opening walker draws from.
    /// </summary>
    static readonly string[] walkers = { "Man1", "Man2", "ManBald", "ManFlower1", "ManFlower2", "ManSports", "GirlBrown", "GirlBlonde" };
    /// <summary>
    /// Both stay null until Prefabs runs; Opening reads the pages and EndingScene reads the leaves.
    /// </summary>
    static GameObject[] tutorialPages;
    static GameObject leaves;

    public static void Compose(string name)
    {
        // Any other scene name builds nothing.
        if (name == "Opening") Opening();
        else if (name == "SchoolInner") SchoolInner();
        else if (name == "EndingScene") EndingScene();
    }

    /// <summary>
    /// A sprite object that starts inactive, for effects and overlays that the scripts switch on.
    /// </summary>
    static GameObject Part(string name, GameObject parent, float x, float y)
    {
        GameObject g = Obj(name, parent, x, y);
        g.Sprite();
        return g.Inactive();
    }

    /// <summary>A figure with its sprite and an animator in the given entry state.</summary>
    static GameObject Animated(string name, GameObject parent, float x, float y, string entry)
    {
        GameObject g = Obj(name, parent, x, y);
        g.Sprite();
        g.Animator(entry);
        return g;
    }

    static GameObject Button(string name, GameObject parent, float x, float y, float size = 40)
    {
        // The square collider is what lets the tap and down commands find the button.
        GameObject g = Obj(name, parent, x, y).Box(size, size);
        g.Sprite();
        return g;
    }

    static GameObject PollButton(string name, GameObject parent, float x, float y)
    {
        GameObject g = Button(name, parent, x, y);
        g.Add<PollButton>();
        return g;
    }

    /// <summary>An animator whose clips "Shock" then "ShockEnd" play once it is enabled.</summary>
    static GameObject LoveGage(GameObject parent, string name)
    {
        // The gauge sits 30 units above its owner and starts inactive with the LoveGage0 sprite.
        GameObject gage = Part(name, parent, 0, 30);
        gage.GetComponent<SpriteRenderer>().sprite = new Sprite("LoveGage0");
        Animator a = gage.Animator("Shock");
        a.Clips.AddRange(new[] { "Shock", "ShockEnd" });
        // Lengths follow Clips in order: Shock 0.5, ShockEnd 1.
        a.Lengths.AddRange(new[] { 0.5f, 1f });
        a.enabled = false;
        return gage;
    }

    static GameObject Camera(GameObject parent, float size)
    {
        // The MainCamera tag lets Camera.main find it, which tap and down need. An orthographic
        // size of 265 is half the 530-unit height given to ScreenSet.
        GameObject cam = Obj("Main Camera", parent, 0, 0, -10);
        cam.tag = "MainCamera";
        cam.Add<Camera>(c => c.orthographicSize = size);
        return cam;
    }

    /// <summary>Registered objects outside the scenes: walkers, score, explosion, leaves, tutorial pages.</summary>
    public static void Prefabs()
    {
        foreach (string walker in walkers)
        {
            // Each walker is built once at the root with its animator in RightWalk.
            Host.RegisterPrefab("Prefab/" + walker, Animated(walker, null, 0, 0, "RightWalk"));
        }
        GameObject score = Obj("Score", null, 0, 0);
        TextMeshPro scoreText = score.Tmp();
        // ScoreUp's text is the TextMeshPro on its own object.
        score.Add<ScoreUp>(s => s.scoreUpText = scoreText);
        Host.RegisterPrefab("Prefab/Score", score);

        GameObject explosion = Obj("ExplosionAni", null, 0, 0);
        explosion.Sprite();
        Animator clip = explosion.Animator("Explosion");
        clip.Clips.Add("Explosion");
        clip.Lengths.Add(0.5f);
        // The explosion's single 0.5 clip names DestroySelf as its end message, and
        // DeleteAnimotion sits on the same object.
        clip.EndMessage = "DestroySelf";
        explosion.Add<DeleteAnimotion>();
        Host.RegisterPrefab("Prefab/ExplosionAni", explosion);

        // Leaves gets no path; it is kept in the static field and handed to LeavesParticle in
        // EndingScene.
        leaves = Obj("Leaves", null, 0, 0);
        leaves.Sprite("BasicLeaf");
        leaves.Add<Leaves>(l =>
        {
            l.RedLeaf = new Sprite("RedLeaf");
            l.OrangeLeaf = new Sprite("OrangeLeaf");
            l.GreenLeaf = new Sprite("GreenLeaf");
            l.BasicLeaf = new Sprite("BasicLeaf");
        });
        Host.MarkPrefab(leaves);

        // Four pages, Tuto1 to Tuto4, with states 1 to 4.
        tutorialPages = Enumerable.Range(1, 4).Select(TutorialPage).ToArray();
        foreach (GameObject page in tutorialPages) Host.MarkPrefab(page);
    }

    /// <summary>A tutorial page: Tutorials plays demo T(state - 1) with the tutorial heroine, men and girls.</summary>
    static GameObject TutorialPage(int state)
    {
        GameObject page = Obj("Tuto" + state, null, 0, 0);
        Tutorials t = page.Add<Tutorials>();
        t.TutorialState = state;
        t.InnerLB = Obj("InnerLB", page, -110, -120).Sprite();
        t.InnerRB = Obj("InnerRB", page, -70, -120).Sprite();
        t.InnerUB = Obj("InnerUB", page, 90, -110).Sprite();
        t.InnerDB = Obj("InnerDB", page, 130, -135).Sprite();
        t.Tap = Part("TapHand", page, -70, -128);
        t.TapAni = Part("TapAni", page, 0, -60);
        t.TouchTap = new Sprite("TouchTap");
        t.IdleTap = new Sprite("IdleTap");
        // The two tap spots sit 8 units below the left and right inner buttons at x -110 and -70,
        // and the tap hand starts on the right one.
        t.LeftTapPosi = new Vector3(-110, -128, 0);
        t.RightTapPosi = new Vector3(-70, -128, 0);

        GameObject hero = Animated("Tutohero", page, -100, 0, "RightWalk");
        hero.Add<Tutohero>(h =>
        {
            // The hero starts at x -100, the same as tuto1Posi.
            h.tuto0Posi = new Vector3(-40, 0, 0);
            h.tuto1Posi = new Vector3(-100, 0, 0);
            h.myMng = t;
            h.LoveBeam = Part("TutoLoveBeam", hero, 30, 0);
            h.BattleFlame = Part("TutoBattleFlame", hero, 0, 0);
            h.Confusing = Part("TutoConfusing", hero, 0, 25);
        });
        t.heroine = hero;
        // The two men start at x 0 and 60 on the right and walk left toward the hero.
        t.Man1 = TutoMan("TutoMan1", page, t, 0);
        t.Man2 = TutoMan("TutoMan2", page, t, 60);
        // Only pages 3 and 4 get a girl, and only page 4 a leader, so Girl stays null on pages 1
        // and 2 and GirlL on pages 1 to 3.
        if (state >= 3)
        {
            t.Girl = Animated("TutoGirl", page, 30, 0, "LeftWalk");
            t.Girl.Add<TutoGirl>(g =>
            {
                g.myMng = t;
                g.Cla = Part("TutoCla", t.Girl, 0, 30);
                g.BattleFlame = Part("TutoGirlFlame", t.Girl, 0, 0);
                g.LoveBeamL = Part("TutoLoveBeamL", t.Girl, 0, 0);
            });
        }
        if (state == 4)
        {
            t.GirlL = Animated("TutoGirlL", page, 60, 0, "LeftWalk");
            t.GirlL.Add<TutoGirlL>(g => { g.tuto = t; g.Cla = Part("TutoLeaderCla", t.GirlL, 0, 30); });
        }
        return page;
    }

    static GameObject TutoMan(string name, GameObject page, Tutorials t, float x)
    {
        GameObject m = Animated(name, page, x, 0, "LeftWalk");
        m.Add<TutoMan>(man =>
        {
            man.Tuto = t;
            man.speed = 1;
            man.LoveShock = Part("TutoLoveShock", m, 0, 0);
            man.LoveGage = LoveGage(m, "TutoLoveGage");
        });
        return m;
    }

    static void Opening()
    {
        // Each achievement's explanation is looked up by its number, so Blackjack, number 10, gets
        // Explains[10], "Catch exactly 21 men"; a number must stay within the 16 entries.
        DataManager data = new GameObject("DataManager").Add<DataManager>();
        data.AchievementDatas = new[] { ("Luckygirl", 9), ("Blackjack", 10), ("Monogamy", 8), ("End0", 8), ("Baldlover", 11), ("ProGolfer", 4) }
            .Select(a => new DataManager.Achievement { name = a.Item1, number = a.Item2, explain = Explains[a.Item2] }).ToArray();
        // Arguments run name, score, speed, full gauge, range: Info("ManBald", 10, 15, 6, 10)
        // gives score 10, move speed 15, a full gauge of 6 and range 10.
        data.ManInfos = new[]
        {
            Info("Man1", 10, 20, 2, 16), Info("Man2", 15, 20, 2, 16), Info("ManBald", 10, 15, 6, 10),
            Info("ManFlower1", 20, 20, 3, 16), Info("ManFlower2", 20, 20, 3, 16), Info("ManLeader", 50, 10, 4, 8),
            Info("ManSports", 15, 30, 2, 24),
        };
        data.TutoOn = data.SEOn = data.BGMOn = true;
        // TestText and TestTextO share one position.
        data.TestText = Obj("TestText", data.gameObject, -100, -250).Text();
        data.TestTextO = Obj("TestTextO", data.gameObject, -100, -250).Text();

        GameObject sound = new GameObject("SoundManager");
        AudioSource oneShot = sound.AddComponent<AudioSource>();
        sound.Add<SoundManager>(s =>
        {
            s.oneShotSource = oneShot;
            // Each public AudioClip field of SoundManager gets a clip named after the field, so
            // new clip fields need no change here.
            foreach (var f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(s, new AudioClip(f.Name));
            foreach (string source in new[] { "BGM", "OpBGM", "Lazer", "Bird", "Flame" })
            {
                AudioSource a = Obj(source, sound, 0, 0).Add<AudioSource>(x => x.clip = new AudioClip(source));
                // Each of the five names must match a public field of SoundManager; each gets its
                // own child object and source.
                typeof(SoundManager).GetField(source).SetValue(s, a);
            }
        });

        GameObject gpgs = new GameObject("GPGSMng");
        gpgs.Add<GPGSMng>(g =>
        {
            g.text1 = Obj("GPGSText", gpgs, 80, 200).Text();
            g.text1O = Obj("GPGSTextO", gpgs, 80, 200).Text();
        });

        GameObject root = new GameObject("Opening");
        GameObject cam = Camera(root, 265);
        // The view is set to 530 by 320.
        cam.Add<ScreenSet>(s => { s.ADOn = true; s.heightt = 530; s.widthh = 320; s.hzz = 60; });
        // The title is a child of the camera 5 units in front of it, and the fade sits one unit
        // nearer the camera.
        GameObject title = Obj("Title", cam, 0, 0, 5);
        TitleManager tm = title.Add<TitleManager>();
        tm.Fade = Obj("Fade", cam, 0, 0, 4).Sprite();
        tm.StartButton = PollButton("StartButton", title, 0, -40);
        tm.PollButton = PollButton("PollButton", title, 0, -100);

        // The record menu starts inactive, with its buttons and panels inside it.
        tm.RecordMenu = Obj("RecordMenu", title, 0, 0).Inactive();
        tm.AchiveButton = PollButton("AchieveButton", tm.RecordMenu, -100, 160);
        tm.RankingButton = PollButton("RankingButton", tm.RecordMenu, 0, 160);
        // This button is not stored in TitleManager; only its PollButton and its name reach it.
        PollButton("WorldRankingButton", tm.RecordMenu, 100, 160);
        Button("CloseButton", tm.RecordMenu, 130, 230).Add<CloseButton>();

        tm.AchievePannel = Obj("AchievePannel", tm.RecordMenu, 0, -20).Inactive();
        AchievePannel panel = tm.AchievePannel.Add<AchievePannel>();
        // These start with zero alpha and ConverText with an all-zero colour, so none shows until
        // a script raises them.
        panel.Convertail = Obj("Convertail", tm.AchievePannel, 0, 0).Sprite(alpha: 0).gameObject;
        panel.ConverScale = Obj("ConverScale", tm.AchievePannel, 0, 0).Sprite(alpha: 0).gameObject;
        panel.ConverText = Obj("ConverText", panel.ConverScale, 0, 0).Tmp();
        panel.ConverText.color = new Color(0, 0, 0, 0);
        panel.AchievementObjects = Enumerable.Range(0, 16).Select(i =>
        {
            // Sixteen buttons in four columns of four: column i % 4 gives x -90, -30, 30 or 90,
            // and row i / 4 gives y 60, 10, -40 or -90, so i = 6 sits at (30, 10). The index is
            // both the AchieveNumber and the Explains entry.
            GameObject a = Button("Achieve" + i, tm.AchievePannel, -90 + 60 * (i % 4), 60 - 50 * (i / 4)).Inactive();
            a.Add<AchieveExplainButton>(e => { e.AchievePannel = panel; e.AchieveNumber = i; e.Explain = Explains[i]; });
            return a;
        }).ToArray();
        tm.RankingPannel = Obj("RankingPannel", tm.RecordMenu, 0, -20).Inactive();
        tm.RankingPannel.Tmp();
        tm.RankingPannel.Add<RankingPannel>();

        tm.EndPannel = Obj("EndPannel", title, 0, 0).Inactive();
        tm.EndPannel.Sprite();
        // These two are reached only by name and their PollButton.
        PollButton("YesButtonUp", tm.EndPannel, -50, -20);
        PollButton("NoButtonUP", tm.EndPannel, 50, -20);

        tm.TutorialPannel = Obj("TutorialPannel", title, 0, 0).Inactive();
        tm.TutorialPannel.Sprite();
        tm.TutorialPannel.Add<TutorialManager>(t =>
        {
            // The pages are in order Tuto1 to Tuto4, as built by Prefabs.
            t.Tutos = tutorialPages;
            t.LB = PollButton("TutoBtnL", tm.TutorialPannel, -130, -180);
            t.RB = PollButton("TutoBtnR", tm.TutorialPannel, 130, -180);
        });
        PollButton("LetsPlayUp", tm.TutorialPannel, 0, -180);
        GameObject see = Button("SeeButton", tm.TutorialPannel, 130, -230);
        see.GetComponent<SpriteRenderer>().sprite = new Sprite("SeeButtonUp");
        // The up sprite is the one just set on the button's renderer.
        see.Add<SeeButton>(s => { s.up = see.GetComponent<SpriteRenderer>().sprite; s.down = new Sprite("SeeButtonDown"); });

        Button("TutoButton", title, -120, -230).Add<TutoButton>(t => { t.on = new Sprite("TutoOn"); t.off = new Sprite("TutoOff"); });
        // Each toggle has a separate off sprite at the same spot, passed as BGMOFF for the sound
        // toggle as well.
        foreach ((string on, string off, float x) in new[] { ("BGMOn", "BGMOff", -60f), ("SoundOn", "SoundOff", 0f) })
        {
            SpriteRenderer offSprite = Obj(off, title, x, -230).Sprite();
            Button(on, title, x, -230).Add<SoundOnOff>(s => s.BGMOFF = offSprite);
        }
        UnityEngine.UI.Text gpgsText = Obj("GPGSBtnText", title, 60, 200).Text();
        UnityEngine.UI.Text gpgsTextO = Obj("GPGSBtnTextO", title, 60, 200).Text();
        // The three buttons along y 230 share the two texts at (60, 200).
        foreach ((string name, float x) in new[] { ("Login", -120f), ("Show", -60f), ("Add", 0f) })
            Button(name, title, x, 230).Add<GPGSBtn>(b => { b.text1 = gpgsText; b.text1O = gpgsTextO; });
        // The level name matches a scene that Compose builds.
        Button("LoadLevel", title, 60, -230).Add<LoadLevel>(l => l.level = "SchoolInner");

        // Three roads at x 0, 192 and 384.
        GameObject[] roads = Enumerable.Range(0, 3).Select(i => Obj("Road", root, 192 * i, 0)).ToArray();
        foreach (GameObject road in roads) road.Sprite();
        Animated("OpeningWalker", root, 0, 20, "RightWalk").Add<Opening>(o => { o.Roads = roads; o.randoms = walkers; o.EndPannel = tm.EndPannel; });
    }

    static DataManager.ManInfo Info(string name, int score, float speed, float full, float range)
    {
        return new DataManager.ManInfo { name = name, Score = score, MoveSpeed = speed, LoveGageFullStat = full, Range = range };
    }

    /// <summary>What each achievement number stands for, as DataManager awards it.</summary>
    static readonly string[] Explains =
    {
        "Catch no man at all", "", "", "", "Beat rival girls 25 times in all", "", "", "",
        "Catch exactly one man", "Catch exactly 7 men", "Catch exactly 21 men", "Catch only bald men",
        "See the first ending", "See the second ending", "See the third ending", "See the last ending",
    };

    /// <summary>
    /// Indexed by floor number: 1F at y 0, 2F at 400, 3F at 800, 4F at 1200; index 0 is unused.
    /// </summary>
    static readonly float[] floorY = { 0, 0, 400, 800, 1200 };

    static void SchoolInner()
    {
        GameObject root = new GameObject("SchoolInner");
        GameObject cam = Camera(root, 265);
        // The UI is a child of the camera and follows it between floors.
        GameObject ui = Obj("UI", cam, 0, 0, 5);
        GameManager gm = Obj("GameManager", root, 0, 0).Add<GameManager>();
        gm.UI = ui;
        // Fade sits one unit nearer the camera than the rest of the UI.
        gm.Fade = Obj("Fade", ui, 0, 0, -1).Sprite();
        gm.scoreText = Obj("ScoreText", ui, -110, 240).Tmp("00000");
        gm.manCountText = Obj("ManCountText", ui, -40, 240).Tmp(":00");
        gm.MinuteImage = Obj("MinuteImage", ui, 120, 240).Sprite("0");
        // Seven gauge cells from x -120 to 0, 20 apart.
        gm.FeverGage = Enumerable.Range(0, 7).Select(i => Obj("FeverGage" + i, ui, -120 + 20 * i, 205).Sprite("FeverGage0")).ToArray();
        gm.UpperFloorText = Obj("UpperFloorText", ui, 110, -150, -1).Sprite();
        gm.LowerFloorText = Obj("LowerFloorText", ui, 110, -220, -1).Sprite();
        gm.UpperFloorText.enabled = gm.LowerFloorText.enabled = false;
        gm.FeverFont = Part("FeverFont", ui, 100, 50);
        gm.FeverParticle = Part("FeverParticle", ui, 0, 0);
        // The Tap overlay starts inactive with a 300 by 200 collider.
        gm.Tap = Part("Tap", ui, 0, -60).Box(300, 200);
        gm.DebugTimeInfo = Obj("DebugTimeInfo", ui, 100, 260).Text();
        gm.BugDebug = Obj("BugDebug", ui, 100, 250).Tmp();
        PollButton("GoTitleButton2", ui, 135, 240);
        gm.X2Button = Button("X2Button", ui, 0, -200, 60).Inactive();
        gm.X2Button.Add<X2Button>();

        gm.Buttons = Obj("Buttons", ui, 0, 0);
        // The Button script's fields are named after the button objects and filled by reflection,
        // so each name in the list must match a field.
        Button buttons = Obj("ButtonManager", root, 0, 0).Add<Button>();
        foreach ((string name, string tag, float x, float y) in new[]
        {
            ("LeftArrowButton", "ArrowButton", -120f, -200f), ("RightArrowButton", "ArrowButton", -50f, -200f),
            ("UpperHitButton", "HitButton", 110f, -150f), ("LowerHitButton", "HitButton", 110f, -220f),
        })
        {
            // The hit buttons sit where the two floor texts are drawn, at (110, -150) and (110,
            // -220).
            GameObject b = Button(name, gm.Buttons, x, y, 60);
            b.tag = tag;
            Set(buttons, name, b);
        }
        buttons.TouchCount = Obj("TouchCount", ui, -100, 180).Text();

        GameObject heroine = Obj("Heroine", root, 0, 0).Box(16, 40);
        heroine.Sprite();
        gm.heroine = heroine;
        heroine.Add<Heroine>(h =>
        {
            h.HeroineAnim = heroine.Animator("RightWalk");
            // The love beam carries its own 90 by 30 collider and starts inactive.
            h.LoveBeam = Part("LoveBeam", heroine, 0, 0).Box(90, 30);
            h.BattleFlame = Part("BattleFlame", heroine, 0, 0);
            h.Confusing = Part("Confusing", heroine, 0, 25);
            h.TouchCount = Obj("HeroineTouchCount", ui, -100, 150).Text();
        });

        GameObject regen = Obj("ReGen", root, 0, 0);
        regen.Add<ReGenSingleton>(r =>
        {
            r.text1F = Obj("Gen1F", ui, -140, 100).Text();
            r.text2F = Obj("Gen2F", ui, -140, 60).Text();
            r.text3F = Obj("Gen3F", ui, -140, 20).Text();
        });

        // Stairs: a gate at each end of each floor, leading to the gate at the same end above or below.
        var right = new Gate[5];
        // Slot 0 of each array stays null, so a floor number indexes directly.
        var left = new Gate[5];
        for (int f = 1; f <= 4; f++)
        {
            Obj("Corridor", root, -120, floorY[f] - 30).Sprite();
            right[f] = Button("Gate", root, 440, floorY[f], 20).Add<Gate>(g => g.isRight = true);
            left[f] = Button("Gate", root, -680, floorY[f], 20).Add<Gate>(g => g.isRight = false);
        }
        for (int f = 1; f <= 4; f++)
            foreach (Gate[] end in new[] { right, left })
            {
                end[f].upperOutputDoor = f < 4 ? end[f + 1].gameObject : null;
                // For example, the right gate on 2F leads up to the right gate on 3F and down to
                // the one on 1F; 4F has no upper door and 1F no lower one.
                end[f].lowerOutputDoor = f > 1 ? end[f - 1].gameObject : null;
            }

        // 1F: men to the right of her start, a battle to the left, the leader beyond it.
        string[] row = { "Man1", "Man2", "ManSports", "ManSports", "ManSports", "ManFlower1", "ManFlower2", "ManLeader" };
        // Eight men at x 80 to 360, 40 apart, with the leader last.
        for (int i = 0; i < row.Length; i++) Man(root, row[i], 80 + 40 * i, 0);
        // The club is a Part, inactive by default, so it is switched on at once and given
        // ProGolfer.
        GameObject golfer = Part("GolfClub", Man(root, "ManSports", 400, 0).gameObject, 8, 0);
        golfer.SetActive(true);
        golfer.Add<ProGolfer>();
        Man(root, "ManFlower1", -120, 0);
        Girl(root, "GirlBrown", -140, 0);
        Girl(root, "GirlBlonde", -100, 0);
        Man(root, "ManBald", -330, 0);
        Man(root, "ManBald", -480, 0);
        GameObject leader = Obj("GirlLeader", root, -600, 0).Box(16, 40);
        leader.Sprite();
        GirlLeader gl = leader.Add<GirlLeader>(l => { l.GirlAni = leader.Animator("RightWalk"); l.Cla = Part("LeaderCla", leader, 0, 30); l.MovingRange = 0; });
        // The leader stands at -600; her catch area, 400 wide at -360, spans x -560 to -160.
        Obj("HeroineCatchCollider", root, -360, 0).Box(400, 60).Add<HeroineCatchCollider>(c => c.Leader = gl);

        // 2F to 4F.
        foreach ((string type, float x) in new[] { ("Man1", 100f), ("ManBald", 0f), ("Man1", -100f), ("ManFlower1", -200f) }) Man(root, type, x, floorY[2]);
        // Only this man gets start and end times, 5 and 10; the others keep 0 and 0.
        Man(root, "Man2", 300, floorY[2], 5, 10);
        Man sunglass = Man(root, "Man2", -350, floorY[2]);
        GameObject glassTarget = Obj("GlassTarget", sunglass.gameObject, 0, 10);
        // The sunglasses sit 30 units above the man, with their target 10 above him.
        Obj("Sunglass", sunglass.gameObject, 0, 30).Sprite().gameObject.Add<Sunglass>(s => s.targetPosiO = glassTarget);
        Girl(root, "GirlBrown", -370, floorY[2]);
        foreach ((string type, float x) in new[] { ("Man1", 200f), ("Man2", 100f), ("ManSports", 0f), ("ManBald", -100f), ("Man1", -200f), ("Man2", -300f) })
            Man(root, type, x, floorY[3]);
        foreach ((string type, float x) in new[] { ("ManFlower2", 200f), ("Man1", 100f), ("Man2", 0f), ("ManSports", -100f), ("Man1", -200f) })
            Man(root, type, x, floorY[4]);

        // Where she is taken at time-over.
        Obj("ScoreArea", root, 52, -280).Sprite();
        // Both doors sit at y -249, below 1F.
        Button("ScoreDoor", root, -40, -249, 20).Add<ScoreDoor>();
        Button("ReturnDoor", root, 160, -249, 20).Add<ReturnDoor>();
    }

    /// <summary>
    /// The Man component is returned so callers can hang extra parts on the man.
    /// </summary>
    static Man Man(GameObject root, string type, float x, float y, int start = 0, int end = 0)
    {
        GameObject m = Obj(type, root, x, y).Box(16, 40);
        m.tag = "Man";
        m.Sprite();
        m.Add<HumanStarter>(h => { h.StartTime = start; h.EndTime = end; });
        Man man = m.Add<Man>();
        man.ManAni = m.Animator("RightWalk");
        man.LoveShock = Part("LoveShock", m, 0, 0);
        // Men share the LoveGage builder with the tutorial men, under another name.
        man.LoveGageImage = LoveGage(m, "LoveGageImage");
        // A 100 by 40 child collider points back at its own man.
        Obj("GirlCatchCollider", m, 0, 0).Box(100, 40).Add<GirlCatchCollider>(c => c.MyMan = man);
        return man;
    }

    static void Girl(GameObject root, string name, float x, float y)
    {
        GameObject g = Obj(name, root, x, y).Box(16, 40);
        g.tag = "Girl";
        g.Sprite();
        g.Add<Girl>(c =>
        {
            c.GirlAni = g.Animator("RightWalk");
            c.Cla = Part("Cla", g, 0, 30);
            c.BattleFlame = Part("GirlBattleFlame", g, 0, 0);
            c.LoveBeamL = Part("LoveBeamL", g, 0, 0);
            c.LoveBeamR = Part("LoveBeamR", g, 0, 0);
        });
    }

    static void EndingScene()
    {
        GameObject root = new GameObject("EndingScene");
        GameObject cam = Camera(root, 265);
        cam.Add<CameraAdjuster>();
        GameObject starter = Obj("Starter", root, 0, 0);
        EndDirManager end = starter.Add<EndDirManager>();
        end.Fade = Obj("Fade", cam, 0, 0, 4).Sprite();
        end.closingText = Obj("ClosingText", cam, 0, 120, 5).Tmp();
        end.closingTextO = Obj("ClosingTextO", cam, 0, 120, 5).Tmp();
        end.SkipButton = Button("SkipButton", cam, 120, -220);
        end.SkipButton.Add<SkipButton>(s =>
        {
            // Each MeshRenderer is added before its TextMeshPro; Show prints "SKIP" only while
            // that renderer is enabled.
            s.Text = Obj("SkipText", end.SkipButton, 0, 0).Add<MeshRenderer>();
            s.Text.gameObject.Tmp("SKIP");
            s.TextO = Obj("SkipTextO", end.SkipButton, 0, 0).Add<MeshRenderer>();
            s.TextO.gameObject.Tmp("SKIP");
        });
        // Both buttons start hidden.
        end.RetryButton = PollButton("RetryButton", cam, -60, -200).Inactive();
        end.GoTitleButton = PollButton("GoTitleButton", cam, 60, -200).Inactive();

        GameObject end0 = Obj("End0", root, 0, 0).Inactive();
        GameObject particle = Obj("LeavesParticle", cam, 0, 0).Inactive();
        // Leaves fall from (-160, 150) and (160, 150) relative to the camera.
        particle.Add<LeavesParticle>(p => { p.Leaves = leaves; p.LeftPosition = new Vector3(-160, 150, 0); p.RightPosition = new Vector3(160, 150, 0); });
        end0.Add<End0>(e =>
        {
            e.FallRoad = new Sprite("FallRoad");
            e.LeavesParticle = particle;
            e.Roads = Roads(end0);
            // End0's heroine has no followers, and the empty array is dropped.
            e.Heroine = EndHeroine(end0, 0, 0, out GameObject[] none);
        });

        GameObject end1 = Obj("End1", root, 0, 0).Inactive();
        end1.Add<End1>(e =>
        {
            e.Roads = Roads(end1);
            // End1's heroine starts at -100 with two followers, stored in its Man field.
            e.Heroine = EndHeroine(end1, -100, 2, out e.Man);
            e.endCircle = Obj("EndCircle", end1, 0, 0).Sprite().gameObject;
        });
        GameObject[] carpetEndings =
        {
            CarpetEnding<End2>("End2", root, 2), CarpetEnding<End4>("End4", root, 3), CarpetEnding<End5>("End5", root, 4),
        };
        // The list order is End0, End1, End2, End4, End5, so index 3 holds End4, with three
        // followers.
        end.EndingList = new[] { end0, end1 }.Concat(carpetEndings).ToArray();
    }

    static GameObject[] Roads(GameObject ending)
    {
        // Roads at x -96, 96 and 288 at y -100, 40 below the heroine.
        return Enumerable.Range(0, 3).Select(i => Obj("EndRoad", ending, 192 * i - 96, -100).Sprite().gameObject).ToArray();
    }

    /// <summary>The ending heroine, with her followers behind her as children.</summary>
    static GameObject EndHeroine(GameObject ending, float x, int followers, out GameObject[] men)
    {
        GameObject hero = Animated("EndHeroine", ending, x, -60, "RightWalk");
        // Followers trail 19 units apart behind her, at -19, -38 and so on; zero followers gives
        // an empty array.
        men = Enumerable.Range(1, followers).Select(i => Animated("EndMan", hero, -19 * i, 0, "CatchedRightWalk")).ToArray();
        return hero;
    }

    /// <summary>An ending with the red carpet and its bearers (End2, End4 and End5 are alike).</summary>
    static GameObject CarpetEnding<T>(string name, GameObject root, int followers) where T : MonoBehaviour, new()
    {
        GameObject ending = Obj(name, root, 0, 0).Inactive();
        GameObject hero = EndHeroine(ending, -100, followers, out GameObject[] men);
        // The rear bearer and the carpet are children of the front bearer: the rear bearer 160
        // behind, the carpet midway and 10 lower, and its tail 80 further back.
        GameObject bearer = Animated("CarpetMan", ending, -17, -60, "CatchedRightWalk");
        GameObject back = Animated("CarpetMan", bearer, -160, 0, "CatchedRightWalk");
        GameObject carpet = Animated("RedCarpet", bearer, -80, -10, "Walk");
        // These fields are private, so each name given to Set must match a field on End2, End4 and
        // End5.
        T script = ending.Add<T>();
        Set(script, "Particles", Obj("Particles", ending, 0, 100).Sprite().gameObject.Inactive());
        Set(script, "Roads", Roads(ending));
        Set(script, "Heroine", hero);
        Set(script, "RedCarpet", carpet);
        Set(script, "CarpetTale", Obj("CarpetTale", carpet, -80, 0).Sprite().gameObject);
        Set(script, "CarpetMan", new[] { bearer, back });
        Set(script, "Man", men);
        return ending;
    }
}
