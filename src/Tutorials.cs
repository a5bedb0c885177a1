/*
 * Plays scripted tutorial stages, each a coroutine named T plus a number picked from
 * TutorialState. T0 loops a tap-hand demo of switching direction; T1 to T3 make the heroine walk
 * to one or two men, stop with an attack and hide one inner button under a pressed tap hand until
 * the man is no longer caught, then resume. T1 to T3 finish by asking TutorialManager to Gen the
 * next stage number and destroying this object. Init restores the shared scene objects before a
 * stage runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Tutorials : MonoBehaviour
{
    /// <summary>
    /// Starter runs coroutine "T" + (TutorialState - 1), so state 1 runs T0, state 2 runs T1 and so
    /// on.
    /// </summary>
    public int TutorialState;

    public SpriteRenderer InnerRB;
    public SpriteRenderer InnerLB;
    public SpriteRenderer InnerUB;
    public SpriteRenderer InnerDB;

    public GameObject heroine;
    public GameObject Man1;
    public GameObject Man2;
    public GameObject Girl;
    public GameObject GirlL;

    public GameObject Tap;
    public GameObject TapAni;
    public Sprite TouchTap;
    public Sprite IdleTap;
    public Vector3 LeftTapPosi;
    public Vector3 RightTapPosi;
    public float TapMoveSpeed = 50;

    // Use this for initialization
    void Start()
    {
        Starter();
    }

    /// <summary>
    /// Init resets the objects first so each stage starts with hidden men, a hidden tap hand and
    /// all four buttons lit.
    /// </summary>
    public void Starter()
    {
        Init();
        StartCoroutine("T" + (TutorialState-1));
    }

    /// <summary>
    /// Moves the tap hand back and forth between LeftTapPosi and RightTapPosi, both shifted by the
    /// camera's x each frame so the hand tracks the view; at each end it shows the pressed sprite
    /// raised one unit for 0.5 s and calls ButtonChange. It never ends on its own.
    /// </summary>
    IEnumerator T0()
    {
        yield return 0;
        Tap.SetActive(true);
        Tap.transform.position = RightTapPosi + new Vector3(Camera.main.transform.position.x, 0, 0);
        heroine.SetActive(true);
        heroine.GetComponent<Tutohero>().Starter(0);
        InnerRB.enabled = false;

        bool IsMoveL = true;

        while(true)
        {
            if(IsMoveL)
            {
                Tap.transform.position = Vector3.MoveTowards(Tap.transform.position, LeftTapPosi + new Vector3(Camera.main.transform.position.x, 0, 0), TapMoveSpeed * Time.deltaTime);

                // MoveTowards never overshoots its target, so the position reaches the target and
                // this equality check succeeds.
                if (Tap.transform.position == LeftTapPosi + new Vector3(Camera.main.transform.position.x, 0, 0))
                {
                    Tap.GetComponent<SpriteRenderer>().sprite = TouchTap;
                    Tap.transform.position += new Vector3(0, 1, 0);
                    ButtonChange();
                    yield return new WaitForSeconds(0.5f);
                    Tap.transform.position += new Vector3(0, -1, 0);
                    Tap.GetComponent<SpriteRenderer>().sprite = IdleTap;

                    IsMoveL = false;
                }
            }
            else
            {
                Tap.transform.position = Vector3.MoveTowards(Tap.transform.position, RightTapPosi + new Vector3(Camera.main.transform.position.x, 0, 0), TapMoveSpeed * Time.deltaTime);

                if (Tap.transform.position == RightTapPosi + new Vector3(Camera.main.transform.position.x, 0, 0))
                {
                    Tap.GetComponent<SpriteRenderer>().sprite = TouchTap;
                    Tap.transform.position += new Vector3(0, 1, 0);
                    ButtonChange();
                    yield return new WaitForSeconds(0.5f);
                    Tap.transform.position += new Vector3(0, -1, 0);
                    Tap.GetComponent<SpriteRenderer>().sprite = IdleTap;

                    IsMoveL = true;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Two encounters: the up button for Man1 and the down button for Man2, each split into a reach
    /// phase and a wait-until-released phase.
    /// </summary>
    IEnumerator T1()
    {
        yield return 0;
        heroine.SetActive(true);
        heroine.GetComponent<Tutohero>().Starter(1);
        Man1.SetActive(true);
        Man2.SetActive(true);

        InnerRB.enabled = false;

        bool Phase1 = true;
        bool Phase2 = true;
        bool Phase3 = true;
        bool Phase4 = true;

        var heroineS = heroine.GetComponent<Tutohero>();
        var man1S = Man1.GetComponent<TutoMan>();
        var man2S = Man2.GetComponent<TutoMan>();

        while(Phase1)
        {
            // Reaching Man1's x stops the heroine, starts the upward attack, hides the up button
            // and puts the pressed tap hand at its position plus (2, -8).
            if(heroine.transform.position.x >= Man1.transform.position.x)
            {
                heroineS.StopMove();
                heroineS.AttackOn(true);

                Tap.SetActive(true);
                Tap.GetComponent<SpriteRenderer>().sprite = TouchTap;
                InnerUB.enabled = false;
                Tap.transform.position = InnerUB.transform.position + new Vector3(2, -8, 0);

                Phase1 = false;

                man1S.Shocked();
            }

            yield return null;
        }

        while(Phase2)
        {
            // Waits while Man1 is still caught; once Catched is false the up button and walking
            // come back.
            if(man1S.Catched)
            {
                yield return null;
            }
            else
            {
                InnerUB.enabled = true;
                Tap.SetActive(false);
                heroineS.StartMove();
                heroineS.AttackOff();

                Phase2 = false;
            }
            yield return null;
        }

        while (Phase3)
        {

            if (heroine.transform.position.x >= Man2.transform.position.x)
            {
                heroineS.StopMove();
                // AttackOn(false) goes with the down button here, as AttackOn(true) goes with the
                // up button for Man1.
                heroineS.AttackOn(false);

                Tap.SetActive(true);
                Tap.GetComponent<SpriteRenderer>().sprite = TouchTap;
                InnerDB.enabled = false;
                Tap.transform.position = InnerDB.transform.position + new Vector3(2, -8, 0);

                Phase3 = false;

                man2S.Shocked();
            }

            yield return null;
        }

        while (Phase4)
        {
            if (man2S.Catched)
            {
                yield return null;
            }
            else
            {
                InnerDB.enabled = true;
                Tap.SetActive(false);
                heroineS.StartMove();
                heroineS.AttackOff();

                Phase4 = false;
            }
            yield return null;
        }

        // After a 0.5 s pause TutorialManager is asked to Gen stage 2, and this object is
        // destroyed one frame later.
        yield return new WaitForSeconds(0.5f);

        Singleton<TutorialManager>.GetInstance.Gen(2);

        yield return 0;

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Like T1's first encounter, but the girl also battles Man1, and on release the heroine's
    /// BattleFlame is hidden.
    /// </summary>
    IEnumerator T2()
    {
        yield return 0;
        heroine.SetActive(true);
        heroine.GetComponent<Tutohero>().Starter(1);
        Man1.SetActive(true);

        InnerRB.enabled = false;

        bool Phase1 = true;
        bool Phase2 = true;

        var heroineS = heroine.GetComponent<Tutohero>();
        var man1S = Man1.GetComponent<TutoMan>();
        var girlS = Girl.GetComponent<TutoGirl>();

        while (Phase1)
        {
            if (heroine.transform.position.x >= Man1.transform.position.x)
            {
                heroineS.StopMove();
                heroineS.AttackOn(true);

                Tap.SetActive(true);
                Tap.GetComponent<SpriteRenderer>().sprite = TouchTap;
                InnerUB.enabled = false;
                Tap.transform.position = InnerUB.transform.position + new Vector3(2, -8, 0);

                Phase1 = false;

                man1S.Shocked();
                girlS.DoBattle(Man1);
            }

            yield return null;
        }

        while (Phase2)
        {
            if (man1S.Catched)
            {
                yield return null;
            }
            else
            {
                heroineS.BattleFlame.SetActive(false);
                InnerUB.enabled = true;
                heroineS.StartMove();
                heroineS.AttackOff();

                Phase2 = false;
            }
            yield return null;
        }

        // Waits 1.2 s, then has TutorialManager Gen stage 3 and removes this object a frame later.
        yield return new WaitForSeconds(1.2f);

        Singleton<TutorialManager>.GetInstance.Gen(3);

        yield return 0;

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Same single encounter as T2 plus GirlL's Detect when the heroine reaches Man1; it moves on
    /// to stage 4 with no pause.
    /// </summary>
    IEnumerator T3()
    {
        yield return 0;
        heroine.SetActive(true);
        heroine.GetComponent<Tutohero>().Starter(1);
        Man1.SetActive(true);

        InnerRB.enabled = false;

        bool Phase1 = true;
        bool Phase2 = true;

        var heroineS = heroine.GetComponent<Tutohero>();
        var man1S = Man1.GetComponent<TutoMan>();
        var girlS = Girl.GetComponent<TutoGirl>();
        var girlLS = GirlL.GetComponent<TutoGirlL>();

        while (Phase1)
        {
            if (heroine.transform.position.x >= Man1.transform.position.x)
            {
                heroineS.StopMove();
                heroineS.AttackOn(true);

                Tap.SetActive(true);
                Tap.GetComponent<SpriteRenderer>().sprite = TouchTap;
                InnerUB.enabled = false;
                Tap.transform.position = InnerUB.transform.position + new Vector3(2, -8, 0);

                Phase1 = false;

                man1S.Shocked();
                girlS.DoBattle(Man1);
                girlLS.Detect();
            }

            yield return null;
        }

        while (Phase2)
        {
            if (man1S.Catched)
            {
                yield return null;
            }
            else
            {
                heroineS.BattleFlame.SetActive(false);
                InnerUB.enabled = true;
                heroineS.StartMove();
                heroineS.AttackOff();

                Phase2 = false;
            }
            yield return null;
        }

        Singleton<TutorialManager>.GetInstance.Gen(4);

        yield return 0;

        Destroy(this.gameObject);
    }

    /// <summary>
    /// Girl and GirlL are left as they are; only the men, heroine, tap hand and four inner buttons
    /// are reset.
    /// </summary>
    void Init()
    {
        InnerUB.enabled = true;
        InnerDB.enabled = true;
        InnerLB.enabled = true;
        InnerRB.enabled = true;
        Tap.GetComponent<SpriteRenderer>().sprite = IdleTap;
        Man1.SetActive(false);
        Tap.SetActive(false);
        Man2.SetActive(false);
        heroine.gameObject.SetActive(false);
    }

    /// <summary>
    /// Exactly one of the right and left buttons is lit after each call: if right was lit, left
    /// lights instead, otherwise right lights and left goes dark. The heroine's ChangeDir follows
    /// each switch.
    /// </summary>
    void ButtonChange()
    {
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.arrowButtonClip);

        if(InnerRB.enabled)
        {
            InnerRB.enabled = false;
            InnerLB.enabled = true;
        }
        else
        {
            InnerRB.enabled = true;
            InnerLB.enabled = false;
        }

        heroine.GetComponent<Tutohero>().ChangeDir();
    }

    void ButtonClick(bool isLeft)
    {
        if (isLeft)
        {

        }
        else
        {

        }
    }

    public void TapAniOn()
    {
        TapAni.SetActive(true);
    }

    public void TapAniOff()
    {
        TapAni.SetActive(false);
    }

    /// <summary>
    /// Accepts n only when the new state stays within 0 to 1; e.g. state 1 with n = -1 gives 0,
    /// while n = 1 is ignored. The running stage coroutine is stopped by name, the scene reset, and
    /// the new one started.
    /// </summary>
    public void TutoStateChange(int n)
    {
        if (TutorialState + n >= 0 && TutorialState + n <= 1)
        {
            StopCoroutine("T" + TutorialState);
            TutorialState += n;
            Init();
            StartCoroutine("T" + TutorialState);
        }
    }

    /// <summary>
    /// Disabling the tutorial silences the flame, lazer and bird sounds through SoundManager.
    /// </summary>
    void OnDisable()
    {
        Singleton<SoundManager>.GetInstance.FlameOff();
        Singleton<SoundManager>.GetInstance.LazerOff();
        Singleton<SoundManager>.GetInstance.BirdOff();
    }
}
