/*
 * Drives the player character each frame with a coroutine loop that starts once. The loop reads
 * the shared Button input, switches between walking and two beam attacks, moves the character
 * sideways, updates a debug text and makes the main camera follow. Lose stops that loop and runs a
 * two-second stun that pushes the character back and locks the buttons, then restarts the loop
 * unless the game is over or onTheMoon is set. Other methods keep a list of caught men, pop up
 * score labels and raise a one-frame leaderBoom flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Heroine : MonoBehaviour
{
    public Text TouchCount;
	public bool frameOn;
	public int DebugPoint = 0;
	public int DebugPoint2 = 0;
	public float DebugTime = 0;
	public float DebugTime2 = 0;
	public bool onTheMoon;
	public bool SeeOneMan;
    public bool HeroWin;
    public bool Mapping;
    public bool leaderBoom;

    //Heroine
    public enum ActionState { Walking, UpperLoveAttack, LowerLoveAttack, Battle, Dead};

    /// <summary>
    /// Only Walking lets HeroineAction move the character, so while an attack button is held the
    /// character stands still until it is released.
    /// </summary>
    public ActionState HeroineState;

    public Camera MainCamera;
    public Animator HeroineAnim;

    public GameObject LoveBeam;
    public GameObject BattleFlame;
    public GameObject Confusing;

    public float speed = 30;
    public float BeamSpeed = 1.5f;
	public float BattleSpeed = 5.0f;

    public bool cameraFollowing = true;

    /// <summary>
    /// Order matters: CatchedManController places each entry at a distance set by its index in this
    /// list.
    /// </summary>
    public List<GameObject> CatchedManList = new List<GameObject>();


    // Use this for initialization
    void Start()
    {
        MainCamera = Camera.main;

        StartFrame();
    }

	/// <summary>
	/// Each pass runs once per rendered frame. Input is read before HeroineAction, so a state
	/// change from a button press already applies to that frame's movement.
	/// </summary>
	public IEnumerator Frame()
	{
		while (true) 
		{
            if (HeroineState != ActionState.Battle)
            {
                HeroineListener();
            }
            else
            {
                HeroineBattleListener();
            }
            HeroineAction();

            // Shows how many times each attack was pressed and how many seconds each has been held
            // in total.
            TouchCount.text ="Up: "+DebugPoint + "\nDown: " + DebugPoint2 + "\nUpTime" +DebugTime + "\nDownTime" +DebugTime2;

            if (cameraFollowing)
            {
                // The camera sits at half of admobHeight above the character, so a height of 100
                // puts it 50 units higher. A z of -10 keeps it in front of the scene.
                MainCamera.transform.position = new Vector3(transform.position.x, transform.position.y + ((DataManager.GetInstance.admobHeight/2)), -10);
            }

			yield return null;
		}
	}

	/// <summary>
	/// If both down events arrive in the same frame, the lower attack wins because it is checked
	/// second. Releasing either button returns the state to Walking and hides the beam, even while
	/// the other button is still held.
	/// </summary>
	void HeroineListener()
	{
        if (Button.GetInstance.UpperHitButtonDown)
        {
            HeroineAnim.SetBool("UpperAttack", true);
            LoveBeam.SetActive(true);
            // The upper beam gets sorting order -2 and the lower beam gets 1, so the upper beam
            // draws under sprites on order 0 and the lower beam draws over them.
            LoveBeam.GetComponent<SpriteRenderer>().sortingOrder = -2;
            LoveBeam.transform.localPosition = new Vector3(0, 0.25f, 0);
            SoundManager.GetInstance.LazerOn();
            HeroineState = ActionState.UpperLoveAttack;
            DebugPoint++;
        }
        if (Button.GetInstance.LowerHitButtonDown)
        {
            HeroineAnim.SetBool("LowerAttack", true);
            LoveBeam.SetActive(true);
            LoveBeam.GetComponent<SpriteRenderer>().sortingOrder = 1;
            LoveBeam.transform.localPosition = new Vector3(0, -0.16f, 0);
            SoundManager.GetInstance.LazerOn();
            HeroineState = ActionState.LowerLoveAttack;
            DebugPoint2++;
        }
        if (Button.GetInstance.UpperHitButtoning)
        {
            DebugTime += Time.deltaTime;
        }

        if (Button.GetInstance.LowerHitButtoning)
        {
            DebugTime2 += Time.deltaTime;
        }

        if (Button.GetInstance.UpperHitButtonUp)
        {
            HeroineAnim.SetBool("UpperAttack", false);
            LoveBeam.SetActive(false);
            SoundManager.GetInstance.LazerOff();
            HeroineState = ActionState.Walking;
        }
        if (Button.GetInstance.LowerHitButtonUp)
        {
            HeroineAnim.SetBool("LowerAttack", false);
            LoveBeam.SetActive(false);
            SoundManager.GetInstance.LazerOff();
            HeroineState = ActionState.Walking;
        }
	}

    void HeroineBattleListener()
    {

    }

    void BeamOff()
    {

    }

    void HeroineAction()
    {
        // While Mapping is set, all walking is skipped, even though input is still read.
        if (Mapping)
        {
            return;
        }
        //Walking Action
		if (HeroineState == ActionState.Walking) 
		{
            if (Button.GetInstance.LeftButtoning)
            {
                // The walk bools only change when the opposite walk animation is playing, so
                // holding a direction does not reset them every frame. Left wins if both
                // directions are held.
                if (HeroineAnim.GetCurrentAnimatorStateInfo(0).IsName("RightWalk"))
                {
                    HeroineAnim.SetBool("LeftWalk", true);
                    HeroineAnim.SetBool("RightWalk", false);
                }
                // Moves 30 units per second by default, about half a unit per frame at 60 fps.
                transform.position -= new Vector3(1, 0, 0) * speed * Time.deltaTime;
            }
            else if (Button.GetInstance.RightButtoning)
            {
                if (HeroineAnim.GetCurrentAnimatorStateInfo(0).IsName("LeftWalk"))
                {
                    HeroineAnim.SetBool("LeftWalk", false);
                    HeroineAnim.SetBool("RightWalk", true);
                }
                transform.position += new Vector3(1, 0, 0) * speed * Time.deltaTime;
            }
		}
    }

    /// <summary>
    /// Places each caught man 19 units times (index + 1) from the character: index 0 goes at 19
    /// units and index 2 at 57. They go to the right while LeftWalk is set and to the left
    /// otherwise. Men in any other state keep their slot empty.
    /// </summary>
    void CatchedManController()
    {
        for (int n = 0; n < CatchedManList.Count; n++)
        {
            if (CatchedManList[n].GetComponent<Man>().ManState == Man.ManAction.Catched)
            {
                if (HeroineAnim.GetBool("LeftWalk"))
                {
                    CatchedManList[n].transform.position = new Vector3(transform.position.x + (19 * (n + 1)), transform.position.y, transform.position.z);                    
                }
                else
                {
                    CatchedManList[n].transform.position = new Vector3(transform.position.x - (19 * (n+1)), transform.position.y, transform.position.z);
                }
            }
        }
    }

    /// <summary>
    /// heroine에 추가 된 catchedMan리스트에 체크하고 추가 한다.
    /// </summary>
    public void AddMan(GameObject Man)
    {
        CatchedManList.Add(Man);

        // Every entry's CatchedIndex goes up, including the new one. After three additions, the
        // first man has been raised three times and the newest once.
        for (int n = 0; n < CatchedManList.Count; n++)
        {
            CatchedManList[n].GetComponent<Man>().CatchedIndex++;
        }
    }


    /// <summary>
    /// Turns off both attack animations, the beam and the battle flame, and returns the character
    /// to walking.
    /// </summary>
    public void Win()
    {

        HeroineAnim.SetBool("LowerAttack", false);
        HeroineAnim.SetBool("UpperAttack", false);

        LoveBeam.SetActive(false);
        SoundManager.GetInstance.LazerOff();

        BattleFlame.SetActive(false);

        HeroineState = ActionState.Walking;
		SeeOneMan = false;
    }

    //실패시
    public void Lose()
    {
        SoundManager.GetInstance.SoundOncePlay(SoundManager.GetInstance.hitClip);

        // The Frame loop is stopped first so that input and movement do not fight the stun drift.
        StopFrame();

        Instantiate(Resources.Load("Prefab/ExplosionAni") as GameObject, transform.position, transform.rotation);

        Confusing.SetActive(true);

        HeroineAnim.SetBool("Confusing", true);

        LoveBeam.SetActive(false);
        SoundManager.GetInstance.LazerOff();

        BattleFlame.SetActive(false);

        SeeOneMan = false;

        StartCoroutine(LoseStun());
    }

    /// <summary>
    /// The frameOn guard keeps a second Frame coroutine from starting. It is started by name so
    /// that StopCoroutine("Frame") can find it.
    /// </summary>
    public void StartFrame()
    {
        if (!frameOn)
        {
            StartCoroutine("Frame");
            frameOn = true;
        }
    }

    public void StopFrame()
    {
        StopCoroutine("Frame");
        frameOn = false;
    }

    public IEnumerator LoseStun()
    {
        Button.GetInstance.HoldArrowButton = true;
        Button.GetInstance.HoldHitButton = true;

        SoundManager.GetInstance.BirdOn();

        float timer = 0;
        // The drift goes against the held arrow. By default dir is -1, which moves toward +x.
        // Holding right sets dir to 1, which moves toward -x. At 16 units per second for about 2
        // seconds, that is roughly 32 units.
        int dir = -1;

        if (Button.GetInstance.RightButtoning)
        {
            dir = 1;
        }

        while (true)
        {
            timer += Time.deltaTime;

            if (!onTheMoon)
            {
                transform.position -= new Vector3(dir, 0, 0) * Time.deltaTime * 16;
            }
            // Once more than 2 seconds have passed, the locks, bird sound, battle mode and
            // confusion effects are cleared together.
            if (timer > 2)
            {
                Button.GetInstance.HoldArrowButton = false;
                Button.GetInstance.HoldHitButton = false;

                SoundManager.GetInstance.BirdOff();

                Button.GetInstance.BattleModeOn = false;

                Button.GetInstance.AllHitButtonUp();

                HeroineState = ActionState.Walking;
                Confusing.SetActive(false);

                HeroineAnim.SetBool("LowerAttack", false);
                HeroineAnim.SetBool("UpperAttack", false);
                HeroineAnim.SetBool("Confusing", false);

				// The loop restarts only while the game is running and onTheMoon is off. Otherwise
				// the character stays without its frame loop.
				if (!GameManager.GetInstance.itsOver && !onTheMoon)
                {
                    StartFrame();
                }

                yield break;
            }
            yield return null;
        }
    }

    public void GetScoreStart(int Score)
    {
        StartCoroutine(GetScore(Score));

        // The score is added at once, while the pop-up only shows it.
        GameManager.GetInstance.ScoreUp(Score);
    }

    public IEnumerator GetScore(int Score)
    {
        SoundManager.GetInstance.SoundOncePlay(SoundManager.GetInstance.scoreUpClip);

        float speed = 16;
        float timer = 0;


        GameObject ScoreUp = Instantiate(Resources.Load("Prefab/Score") as GameObject, transform.position, transform.rotation);

        ScoreUp ScoreUpS = ScoreUp.GetComponent<ScoreUp>();

        ScoreUpS.SetText("" + Score);

        while (true)
        {
            timer += Time.deltaTime;

            // The label rises 16 units per second and passes 1 - timer to SetTran. At timer 0.5 it
            // is 8 units up with 0.5 passed.
            ScoreUp.transform.position = new Vector3(transform.position.x, transform.position.y + (timer * speed), 0);     
            
            ScoreUpS.SetTran(1 - timer);
            
            if (timer >= 1)
            {
                ScoreUpS.SetTran(0);

                ScoreUp.transform.position = new Vector3(transform.position.x, transform.position.y + speed, 0);

                Destroy(ScoreUp);

                yield break;
            }
            yield return null;
        }
    }

    public void ManCloseSet()
    {
        for (int n = 0; n < CatchedManList.Count; n++)
        {
            // Each caught man gets this character's current height.
            CatchedManList[n].GetComponent<Man>().UnMapping(transform.position.y);
        }
    }

    public void LeaderBoom(bool Isherowin)
    {
        HeroWin = Isherowin;
        leaderBoom = true;

        StartCoroutine(LeadersBoom());
    }


    public IEnumerator LeadersBoom()
    {

        // Waits one frame, so other code can see leaderBoom as true for exactly that frame.
        yield return 0;

        leaderBoom = false;

        yield break;
    }

    /// <summary>
    /// Halving and doubling cancel out when called in pairs. Two ManSpeedX1 calls in a row leave
    /// animators at a quarter speed.
    /// </summary>
    public void ManSpeedX1()
    {
        for (int n = 0; n < CatchedManList.Count; n++)
        {
            CatchedManList[n].GetComponent<Animator>().speed /= 2;
        }
    }
    public void ManSpeedX2()
    {
        for (int n = 0; n < CatchedManList.Count; n++)
        {
            CatchedManList[n].GetComponent<Animator>().speed *= 2;
        }
    }
}
