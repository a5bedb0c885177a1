/*
 * Controls the man the tutorial heroine tries to win. Shocked starts BeamOn, which fills a love
 * gauge over time. When the gauge is full, HeartGo flies it to the heroine and ManGo then makes
 * the man follow her. BattleOn swaps to BeamBattle, where the heroine's BattleSpeed pushes
 * BattleStat toward 100 to win, while BattleCrush ends the battle with LoseMotion. BeamOn,
 * BeamBattle and LoseMotion are started and stopped by string name, so those strings must match
 * the method names.
 */
using UnityEngine;
using System.Collections;

public class TutoMan : MonoBehaviour
{
    SpriteRenderer myRender;
    public Tutorials Tuto;

    public GameObject LoveShock;
    public GameObject LoveGage;
    /// <summary>
    /// Rate per second at which BeamOn adds to LoveGageStat.
    /// </summary>
    public float speed;
    public float HeartSpeed = 50;
    public float ManGoSpeed = 70;
    /// <summary>
    /// Battle gauge position from 0 to 100; starting at 50 puts it halfway.
    /// </summary>
    public float BattleStat = 50;
    /// <summary>
    /// LoveGageStat value at which the gauge counts as full; with speed 1 and this value at 2, it
    /// fills in about two seconds.
    /// </summary>
    public float LoveGageFullStat = 2f;
    Animator myAni;

    /// <summary>
    /// Place in the line behind the leader; each step adds 19 units of spacing in ManGo.
    /// </summary>
    public int CatchedIndex;
    public float LoveGageStat;
    public bool Catched;

    // Use this for initialization
    void Start()
    {
        myAni = GetComponent<Animator>();
        myRender = GetComponent<SpriteRenderer>();
    }



    public void Shocked()
    {
        LoveGage.SetActive(true);
        LoveShock.SetActive(true);
        Catched = true;
        // The man's own sprite stays hidden while the shock plays; HeartGo shows it again.
        myRender.enabled = false;

        // Started by name so that BattleOn can stop it by the same name.
        StartCoroutine("BeamOn");
    }
    
    public void BattleOn()
    {
        Tuto.Tap.SetActive(false);
        Tuto.TapAni.SetActive(true);
        // Ends the normal gauge fill so that only the battle gauge moves.
        StopCoroutine("BeamOn");
        StartCoroutine("BeamBattle");
    }

    public void BattleCrush()
    {
        Tuto.Tap.SetActive(false);
        Tuto.TapAni.SetActive(false);
        LoveGage.SetActive(false);
        StopCoroutine("BeamBattle");
        StartCoroutine("LoseMotion");
    }
    IEnumerator BeamBattle()
    {
        while (true)
        {
            BattleStat += Tuto.heroine.GetComponent<Tutohero>().BattleSpeed * Time.deltaTime;

            // The battle gauge frame is BattleStat / 100 * 14 rounded down; for example, 50 gives
            // frame 7 and 100 gives frame 14.
            LoveGage.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/UI/LoveBattle/LoveBattleGage/LoveBattleGage" + Mathf.Floor(BattleStat / 100 * 14), typeof(Sprite)) as Sprite;

            // On reaching 100, the flame stops, the girl loses and the heart flies to the heroine.
            // TapAni is hidden 0.1 seconds later.
            if (BattleStat >= 100)
            {
                Singleton<SoundManager>.GetInstance.FlameOff();
                Tuto.Girl.GetComponent<TutoGirl>().GoLose();
                StartCoroutine(HeartGo(Tuto.heroine));
                yield return new WaitForSeconds(0.1f);
                Tuto.TapAni.SetActive(false);
                yield break;
            }
            yield return null;
        }
    }
    IEnumerator BeamOn()
    {
        while (true)
        {
            LoveGageStat += Time.deltaTime * speed;

            // The fill ratio picks a frame from 0 to 10; for example, LoveGageStat 1.3 out of 2 is
            // 0.65, which gives frame 6.
            if (LoveGageStat / LoveGageFullStat <= 1f)
            {
                LoveGage.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/UI/LoveBattle/LoveGage/LoveGage" + Mathf.Floor((LoveGageStat/LoveGageFullStat) * 10), typeof(Sprite)) as Sprite;
            }
            else
            {
                // Once the ratio passes 1, the final frame is loaded, the fill stops and the heart
                // starts flying.
                LoveGage.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/UI/LoveBattle/LoveGage" + 10, typeof(Sprite)) as Sprite;
                StartCoroutine(HeartGo(Tuto.heroine));
                yield break;
            }
            yield return null;
        }
    }

    public IEnumerator HeartGo(GameObject Leader)
    {
        myAni.SetBool("Catched", true);
        LoveShock.SetActive(false);
        Catched = false;
        myRender.enabled = true;
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.fallInLoveClip);
        Animator LIA = LoveGage.GetComponent<Animator>();
        LIA.enabled = true;
        
        while (true)
        {
            // The heart aims 2 units right of and 7 units below the leader. Within 2 units, it
            // also waits for the gauge animator to reach ShockEnd before it hides and starts
            // ManGo; until then it keeps moving at HeartSpeed.
            if (Vector3.Distance(LoveGage.transform.position, Leader.transform.position + new Vector3(2f, -7f, 0)) <= 2f)
            {
                if (LIA.GetCurrentAnimatorStateInfo(0).IsName("ShockEnd"))
                {
                    Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.scoreUpClip);
                    LoveGage.SetActive(false);
                    StartCoroutine(ManGo(Leader));
                    yield break;
                }
            }

            LoveGage.transform.position = Vector3.MoveTowards(LoveGage.transform.position, Leader.transform.position + new Vector3(2f, -7f, 0), HeartSpeed * Time.deltaTime);
            
            yield return null;
        }
    }
    public IEnumerator ManGo(GameObject Leader)
    {
        // The follow height is fixed at the leader's height when following begins, so the man
        // stays on that line.
        float followYPosi = Leader.transform.position.y;
        while (true)
        {
            float step = ManGoSpeed * Time.deltaTime; 
            if (Leader != null)
            {
                Vector3 TargetPosi;

                // If the leader's LeftWalk flag is set, the man stands to her right, otherwise to
                // her left. The gap is (CatchedIndex + 1) * 19 units, for example 19 for index 0
                // and 38 for index 1.
                if(Leader.GetComponent<Animator>().GetBool("LeftWalk"))
                {
                    TargetPosi = Leader.transform.position + new Vector3(1, 0, 0) * (CatchedIndex + 1) * 19f;
                }
                else
                {
                    TargetPosi = Leader.transform.position - new Vector3(1, 0, 0) * (CatchedIndex + 1) * 19f;
                }

                TargetPosi.y = followYPosi;

                transform.position = Vector3.MoveTowards(transform.position, TargetPosi, step);
                // The walk animation faces toward whichever side the leader is on.
                if (Leader.transform.position.x > transform.position.x)
                {
                    myAni.SetBool("CatchedLeftWalk", false);
                    myAni.SetBool("CatchedRightWalk", true);
                }
                else
                {
                    myAni.SetBool("CatchedLeftWalk", true);
                    myAni.SetBool("CatchedRightWalk", false);
                }
            }
            else
            {
                // A destroyed Unity object compares equal to null, so destroying the leader also
                // removes this man.
                Destroy(gameObject);
                yield break;
            }
            yield return null;
        }
    }

    public IEnumerator LoseMotion()
    {
        Singleton<SoundManager>.GetInstance.Explosion();
        GameObject exp = Instantiate(Resources.Load("Prefab/ExplosionAni") as GameObject, transform.position, transform.rotation);
        exp.GetComponent<SpriteRenderer>().sortingOrder = 5;
        exp.transform.parent = Tuto.transform;
        while (true)
        {
            // He rises at 100 units per second and spins at 720 degrees per second with no end,
            // until the object is destroyed or disabled.
            transform.position += new Vector3(0, 1, 0) * Time.deltaTime * 100f;
            transform.Rotate(new Vector3(0, 0, 360) * 1 * Time.deltaTime * 2);
            yield return null;
        }
    }
}
