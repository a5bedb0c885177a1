/*
 * Runs one play session in the scene. Start resets DataManager, starts the music, fades in and
 * launches Timer. Timer advances clockTime each frame unless timeLocker or onTheStair is set, and
 * once clockTime reaches overTime it starts the GameOver0, GameOver1, GameOver2 chain. Fever runs
 * through FeverHeartUp, FeverModeOn, FeverEffect, FeverModing and FeverModeOff, each starting the
 * next, while FeverModeHeartChange draws the seven-slot gauge. Every fade coroutine shares the
 * Fade sprite's alpha, and onTheStair pauses both the clock and the fever countdown until
 * ChangeGen clears it after a floor change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

public class GameManager : Singleton<GameManager>
{
    public GameObject UI;
    public GameObject heroine;
    public GameObject FeverParticle;
    public GameObject FeverFont;
    public GameObject Tap;
    public GameObject Buttons;
    public GameObject X2Button;
    public SpriteRenderer Fade;
    public TextMeshPro scoreText;
    public TextMeshPro manCountText;
    /// <summary>
    /// Session length in seconds. Timer compares clockTime against it and scales the minute sprite
    /// by it.
    /// </summary>
    public float overTime = 120f;
    public int floor = 1;
    public int score = 0;
    public int manCount = 0;
    /// <summary>
    /// Number of gauge slots filled outside fever. FeverHeartUp resets it to 0 and starts fever
    /// when it reaches seven.
    /// </summary>
    int FeverStack = 0;
    public bool FeverMode = false;
    public Vector3 LeftStartPosi;
    public Vector3 RightStartPosi;
    public SpriteRenderer UpperFloorText;
    public SpriteRenderer LowerFloorText;
    public SpriteRenderer MinuteImage;
    public SpriteRenderer[] FeverGage;
    /// <summary>
    /// Elapsed play time in seconds. ReGenSingleton also reads it to decide when scheduled spawns
    /// are due.
    /// </summary>
    public float clockTime = 0;
    public bool Trigger;
    /// <summary>
    /// Set while the fever banner plays so that Timer stops advancing clockTime. FeverEffect clears
    /// it when the banner ends.
    /// </summary>
    public bool timeLocker;
    public bool itsOver;
    public Text DebugTimeInfo;
    public TextMeshPro BugDebug;
    /// <summary>
    /// True while the heroine changes floors. It pauses both Timer and the FeverModing countdown
    /// until ChangeGen resets it.
    /// </summary>
    public bool onTheStair = false;
    public int CClickCount = 0;
    void Start()
    {
        // Pitch is reset here because FeverModing raises it to 1.2, and the SoundManager object
        // survives scene loads.
        Singleton<SoundManager>.GetInstance.BGM.pitch = 1;
        Singleton<DataManager>.GetInstance.DataClear();
        Singleton<SoundManager>.GetInstance.BGMPlay();
        StartCoroutine(FadeIn());
        Singleton<Button>.GetInstance.HoldingArrowT(1);
        StartCoroutine("Timer");
    }
    public IEnumerator Timer()
    {
        while (true)
        {
            // Both flags must be clear for time to pass, so the fever banner and stair transitions
            // freeze the clock.
            if (!timeLocker && onTheStair == false)
            {
                clockTime += Time.deltaTime;
            }
            this.DebugTimeInfo.text = clockTime + "";
            // At overTime the minute hand shows sprite 0, GameOver0 starts and the loop exits, so
            // the time-over sequence begins once.
            if (clockTime >= overTime)
            {
                MinuteImage.sprite = Resources.Load("Sprites/UI/Clock/Minute/0", typeof(Sprite)) as Sprite;
                StartCoroutine(GameOver0());
                break;
            }
            else
            {
                // Sprite index is floor(clockTime * 120 / overTime / 10), which gives twelve steps
                // over the session. With overTime 120 and clockTime 45 the value is 45*120/120/10
                // = 4.5, so sprite 4 is shown. The largest index before time-out is 11.
                MinuteImage.sprite = Resources.Load("Sprites/UI/Clock/Minute/" + Mathf.FloorToInt((clockTime * 120) / overTime / 10), typeof(Sprite)) as Sprite;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Called on a floor change. isUpper raises floor by one, otherwise floor drops by one, and
    /// floor must stay within 1..4 for ReGenSingleton.LoadGenList to match a floor. The method then
    /// places the heroine at outPosi, swaps the arrow buttons, releases the held arrow and fades
    /// in.
    /// </summary>
    public void MapChange(bool isUpper, bool isRight, Vector3 outPosi)
    {
        if (isUpper) floor++;
        else floor--;
        heroine.GetComponent<Heroine>().Mapping = false;
        heroine.GetComponent<Heroine>().StartFrame();
        Singleton<Button>.GetInstance.ArrowButtonChange();
        heroine.transform.position = outPosi;
        Singleton<Button>.GetInstance.HoldArrowButton = false;

        StartCoroutine(FadeIn());
        StartCoroutine(ChangeGen());

    }
    /// <summary>
    /// Waits one frame before ManCloseSet and clearing onTheStair, so the clock and fever countdown
    /// resume only after the heroine has been placed.
    /// </summary>
    public IEnumerator ChangeGen()
    {
        heroine.GetComponent<Heroine>().onTheMoon = false;
        yield return 0;
        heroine.GetComponent<Heroine>().ManCloseSet();
        onTheStair = false;
    }
    /// <summary>
    /// Takes Fade alpha from 1 to 0 over about one second of frame time. The last step clamps it to
    /// exactly 0.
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
                break;
            }
            Fade.color = new Color(1, 1, 1, Tdegree);
            yield return null;
        }
    }
    /// <summary>
    /// Takes Fade alpha from 0 to 1 over about a second and ends at exactly 1. EndDir waits on it
    /// before loading the next scene.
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
                break;
            }
            Fade.color = new Color(1, 1, 1, Tdegree);
            yield return null;
        }
    }
    /// <summary>
    /// Fills the next gauge slot only outside fever. FeverStack indexes FeverGage, so the array
    /// needs at least seven entries. The seventh fill resets the count and starts FeverModeOn.
    /// </summary>
    public void FeverHeartUp()
    {
        if (FeverMode == false)
        {
            FeverGage[FeverStack++].sprite = Resources.Load("Sprites/UI/FeverGage/FeverGageFill", typeof(Sprite)) as Sprite;
        }
        if (FeverStack == 7)
        {
            FeverStack = 0;
            StartCoroutine(FeverModeOn());
        }
    }
    /// <summary>
    /// Enters fever: it releases and then holds the hit buttons, freezes the clock, sets the
    /// heroine's Mapping and empties all seven slots. It then starts FeverEffect in parallel while
    /// refilling the gauge from empty to full over one second.
    /// </summary>
    public IEnumerator FeverModeOn()
    {
        FeverMode = true;
        Singleton<Button>.GetInstance.AllHitButtonUp();
        Singleton<Button>.GetInstance.HoldHitButton = true;
        timeLocker = true;
        heroine.GetComponent<Heroine>().Mapping = true;
        float Timer = 0;
        for (int i = 0; i < 7; i++)
        {
            FeverGage[i].sprite = Resources.Load("Sprites/UI/FeverGage/FeverGage0", typeof(Sprite)) as Sprite;
        }
        StartCoroutine(FeverEffect());
        while (true)
        {
            Timer += Time.deltaTime;
            // The final call with (1, 1) makes the gauge end completely full even when the last
            // frame overshoots one second.
            if (Timer >= 1)
            {
                FeverModeHeartChange(1, 1);
                break;
            }
            FeverModeHeartChange(Timer, 1);
            yield return null;
        }
    }
    public void FeverModingOn()
    {
        StartCoroutine(FeverModing());
    }
    /// <summary>
    /// Fever proper. It raises BeamSpeed and BattleSpeed, speeds BGM to 1.2 and lets the hit
    /// buttons go. It then drains the gauge over a 20-second countdown that pauses while onTheStair
    /// is true, and at zero it draws the empty gauge and starts FeverModeOff.
    /// </summary>
    public IEnumerator FeverModing()
    {
        Heroine heroineS = heroine.GetComponent<Heroine>();
        heroineS.BeamSpeed = 2.5f;
        heroineS.BattleSpeed = 10;
        Singleton<SoundManager>.GetInstance.BGMSpeedChange(1.2f);
        float FeverTimer = 20;
        Singleton<Button>.GetInstance.HoldHitButton = false;
        while (true)
        {
            if (onTheStair == true)
            {
                yield return null;
                continue;
            }
            FeverTimer -= Time.deltaTime;
            if (FeverTimer <= 0)
            {
                FeverTimer = 0;
                FeverModeHeartChange(0, 20);
                StartCoroutine(FeverModeOff());
                FeverTimer = 20;
                break;
            }
            FeverModeHeartChange(FeverTimer, 20);
            yield return null;
        }
    }
    /// <summary>
    /// Restores the non-fever values (beam 1.5, battle 5, BGM pitch 1, white tint) and hides the
    /// particle. GameOver0 also calls it, so it runs whether or not fever was active.
    /// </summary>
    public IEnumerator FeverModeOff()
    {
        Heroine heroineS = heroine.GetComponent<Heroine>();
        heroineS.BeamSpeed = 1.5f;
        heroineS.BattleSpeed = 5;
        Singleton<SoundManager>.GetInstance.BGMSpeedChange(1f);
        heroine.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
        FeverMode = false;
        FeverParticle.SetActive(false);
        yield return null;
    }
    /// <summary>
    /// Maps Time/MaxTime onto 49 steps, seven slots of seven levels each. Slots below the current
    /// one get FeverGage7, and the current slot gets level (int)Current % 7. Example: Time 10 and
    /// MaxTime 20 give Current 24.5 and CurrentState 3.5, so slots 0..2 are full and slot 3 shows
    /// FeverGage3. At Time == MaxTime, CurrentState is 7, all slots are full and the guard skips
    /// index 7.
    /// </summary>
    public void FeverModeHeartChange(float Time, float MaxTime)
    {
        float Current = (Time / MaxTime) * 49;
        float CurrentState = Current / 7;
        int CurrentLevel = (int)Current % 7;
        for (int i = 0; i < Mathf.FloorToInt(CurrentState); i++)
        {
            FeverGage[i].sprite = Resources.Load("Sprites/UI/FeverGage/FeverGage7", typeof(Sprite)) as Sprite;
        }
        if (Mathf.FloorToInt(CurrentState) < 7)
        {
            FeverGage[Mathf.FloorToInt(CurrentState)].sprite = Resources.Load("Sprites/UI/FeverGage/FeverGage" + CurrentLevel, typeof(Sprite)) as Sprite;
        }
    }
    /// <summary>
    /// Adds to score and shows it zero-padded to five digits, so 42 becomes "00042". PadLeft never
    /// truncates, so longer scores show in full.
    /// </summary>
    public void ScoreUp(int scoreUp)
    {
        score += scoreUp;
        string text = score + "";
        scoreText.text = text.PadLeft(5, '0');
    }
    /// <summary>
    /// Counts one caught man, shows the count as a colon plus two digits (7 becomes ":07") and
    /// records the name in DataManager.
    /// </summary>
    public void ManCountUp(string ManName)
    {
        manCount++;
        string text = manCount + "";
        manCountText.text = ":" + text.PadLeft(2, '0');
        Singleton<DataManager>.GetInstance.AddMan(ManName);
    }
    /// <summary>
    /// Marks the session over, then polls each frame until the heroine leaves the Battle state
    /// before starting the time-over steps.
    /// </summary>
    public IEnumerator GameOver0()
    {
        itsOver = true;
        while (true)
        {
            if (heroine.GetComponent<Heroine>().HeroineState != Heroine.ActionState.Battle)
            {
                Singleton<SoundManager>.GetInstance.BGMFadeOutStart();
                Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.timeOverClip);
                LowerFloorText.enabled = false;
                UpperFloorText.enabled = false;
                Singleton<Button>.GetInstance.AllHitButtonUp();
                Singleton<Button>.GetInstance.BattleModeOn = true;
                StartCoroutine(FeverModeOff());

                yield return 0;
                // Checked one frame after the reset above; StopFrame is called only while a frame
                // is running.
                if (heroine.GetComponent<Heroine>().frameOn)
                {
                    heroine.GetComponent<Heroine>().StopFrame();
                }
                StartCoroutine(GameOver1());
                break;
            }
            yield return null;
        }
    }


    /// <summary>
    /// After a four-second pause, raises Fade to opaque. Under full cover it swaps Buttons for
    /// X2Button and moves heroine and camera to the fixed spot (52, -249). It then restarts the
    /// heroine frame and flips the arrows if the right one is active before starting GameOver2.
    /// </summary>
    public IEnumerator GameOver1()
    {

        yield return new WaitForSeconds(4);
        float Tdegree = 0;
        while (true)
        {
            Tdegree += Time.deltaTime;
            Fade.color = new Color(1, 1, 1, Tdegree);
            if (Tdegree >= 1)
            {
                Buttons.SetActive(false);
                X2Button.SetActive(true);
                heroine.transform.position = new Vector3(52, -249, 0);
                Camera.main.transform.position = new Vector3(52, -249, -10);
                Fade.color = new Color(1, 1, 1, 1);
                heroine.GetComponent<Heroine>().StartFrame();
                if (Singleton<Button>.GetInstance.RightButtoning)
                {
                    Singleton<Button>.GetInstance.ArrowButtonChange();
                }
                StartCoroutine(GameOver2());
                break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// One frame after the move, it looks up ReturnDoor and ScoreDoor by GameObject name, turns the
    /// first off and the second on, stops camera following and halves the heroine's speed. It then
    /// fades back in from opaque.
    /// </summary>
    public IEnumerator GameOver2()
    {

        yield return 0;
        GameObject ReturnDoor = GameObject.Find("ReturnDoor");
        GameObject ScoreDoor = GameObject.Find("ScoreDoor");
        ReturnDoor.GetComponent<ReturnDoor>().On = false;
        ScoreDoor.GetComponent<ScoreDoor>().On = true;
        heroine.GetComponent<Heroine>().cameraFollowing = false;
        heroine.GetComponent<Heroine>().speed /= 2;
        heroine.GetComponent<Heroine>().ManCloseSet();
        float Tdegree = 1;
        while (true)
        {
            Tdegree -= Time.deltaTime;
            Fade.color = new Color(1, 1, 1, Tdegree);
            if (Tdegree <= 0)
            {
                Fade.color = new Color(1, 1, 1, 0);
                break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Fever banner animation in three stages. The banner slides from x 100 to -96 at 196 units per
    /// second, about one second, then its x scale squashes from 50 to 10 at 135 per second, about
    /// 0.3 s. Finally it stretches back to 50 while sliding to -56.5, and after half a second it
    /// hands off to FeverModing.
    /// </summary>
    public IEnumerator FeverEffect()
    {
        FeverFont.SetActive(true);
        Vector3 startPoint = new Vector3(100, 50, 10);
        Vector3 edgePoint = new Vector3(-96, 50, 10);
        Vector3 endPoint = new Vector3(-56.5f, 50, 10);
        int level = 0;
        FeverFont.transform.localScale = new Vector3(50, 50, 0);
        FeverFont.transform.localPosition = startPoint;
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.feverOnClip);
        // BGM is held at half volume while the banner plays and restored to 1 at the end.
        Singleton<SoundManager>.GetInstance.BGM.volume = 0.5f;
        while (true)
        {
            if (level == 0)
            {
                FeverFont.transform.localPosition = Vector3.MoveTowards(FeverFont.transform.localPosition, edgePoint, Time.deltaTime * 196);
                // MoveTowards lands exactly on the target once it is within one step, so this
                // check is eventually met.
                if (FeverFont.transform.localPosition == edgePoint)
                {
                    level++;
                }
            }
            else if (level == 1)
            {
                FeverFont.transform.localScale -= new Vector3(1, 0, 0) * Time.deltaTime * 135;
                if (FeverFont.transform.localScale.x <= 10)
                {
                    FeverFont.transform.localScale = new Vector3(10, 50, 0);
                    level++;
                }
            }
            else if (level == 2)
            {
                FeverFont.transform.localScale += new Vector3(1, 0, 0) * Time.deltaTime * 135;
                if (FeverFont.transform.localScale.x >= 50)
                {
                    FeverFont.transform.localScale = new Vector3(50, 50, 0);
                }
                FeverFont.transform.localPosition = Vector3.MoveTowards(FeverFont.transform.localPosition, endPoint, Time.deltaTime * 196);
                // Completion is keyed on scale alone. The 39.5-unit slide at 196 per second
                // finishes before the 40-unit stretch at 135 per second.
                if (FeverFont.transform.localScale == new Vector3(50, 50, 0))
                {
                    yield return new WaitForSeconds(0.5f);
                    FeverFont.SetActive(false);
                    // Only here, after the banner, does the clock resume and Mapping get cleared,
                    // undoing what FeverModeOn set.
                    timeLocker = false;
                    heroine.GetComponent<Heroine>().Mapping = false;
                    FeverParticle.SetActive(true);
                    heroine.GetComponent<SpriteRenderer>().color = new Color32(255, 188, 231, 255);
                    StartCoroutine(FeverModing());
                    Singleton<SoundManager>.GetInstance.BGM.volume = 1f;
                    break;
                }
            }
            yield return null;
        }
    }
    public void Ending()
    {
        Debug.Log("It's Over");
        StartCoroutine(EndDir());
    }
    /// <summary>
    /// Waits a frame, then copies score and manCount into DataManager before its achievement check.
    /// It fades out fully before resetting the camera and loading EndingScene.
    /// </summary>
    public IEnumerator EndDir()
    {
        yield return 0;
        SendDatas();
        Singleton<DataManager>.GetInstance.AchievementFilter();
        yield return StartCoroutine(FadeOut());
        Debug.Log("NextLevel");
        Camera.main.transform.position = new Vector3(0, 0, -10);
        UI.SetActive(false);
        // Removing the tag makes Camera.main stop returning this camera.
        Camera.main.tag = "Untagged";
        SceneManager.LoadScene("EndingScene");
    }
    public void loadScene(string SceneName)
    {
        SceneManager.LoadScene(SceneName);
    }
    public void Awake()
    {
    }
    public void SendDatas()
    {
        Singleton<DataManager>.GetInstance.Score = score;
        Singleton<DataManager>.GetInstance.CatchMansCount = manCount;
    }
    /// <summary>
    /// The points are added at once; the floating popup is only visual.
    /// </summary>
    public void GetScoreStart(int Score, Vector3 SPosi)
    {
        StartCoroutine(GetScore(Score, SPosi));
        Singleton<GameManager>.GetInstance.ScoreUp(Score);
    }
    /// <summary>
    /// Spawns Prefab/Score at SPosi and, over one second, raises it 16 units while SetTran goes
    /// from 1 to 0, with z forced to 0. The last frame snaps to the final height and transparency,
    /// then destroys the popup.
    /// </summary>
    public IEnumerator GetScore(int Score, Vector3 SPosi)
    {
        float speed = 16;
        float timer = 0;
        GameObject ScoreUp = Instantiate(Resources.Load("Prefab/Score") as GameObject, SPosi, transform.rotation);
        ScoreUp ScoreUpS = ScoreUp.GetComponent<ScoreUp>();
        ScoreUpS.SetText(Score + "");
        while (true)
        {
            timer += Time.deltaTime;
            ScoreUp.transform.position = new Vector3(SPosi.x, SPosi.y + (timer * speed), 0);
            ScoreUpS.SetTran(1 - timer);
            if (timer >= 1)
            {
                ScoreUpS.SetTran(0);
                ScoreUp.transform.position = new Vector3(SPosi.x, SPosi.y + speed, 0);
                Destroy(ScoreUp);
                break;
            }
            yield return null;
        }
    }
}
