/*
 * Moves the tutorial heroine sideways. Starter places her relative to the camera and starts
 * heroAct, which moves her each frame by GoState times speed; GoState is 1 for right, -1 for left
 * and 0 for stopped. Other methods flip or stop GoState, turn her love beam and laser sound on and
 * off, and show the battle flame. After a lost battle, LoseStun stuns her and pushes her back for
 * about two seconds before letting Man1 go.
 */
using UnityEngine;
using System.Collections;

public class Tutohero : MonoBehaviour
{
    public Vector3 tuto0Posi;
    public Vector3 tuto1Posi;
    public Tutorials myMng;
    public Animator myAni;
    /// <summary>
    /// Direction multiplier that heroAct reads every frame.
    /// </summary>
    public int GoState;
    public bool isBeamOn;
    int LastState;
    public GameObject LoveBeam;
    public GameObject BattleFlame;
    public GameObject Confusing;
	public float speed = 50;
    public float BattleSpeed = 50;
	// Use this for initialization
	void Start () {
	}

    /// <summary>
    /// Any Tutonum other than 0 or 1 leaves her where she is and does not start heroAct.
    /// </summary>
    public void Starter(int Tutonum)
    {
        myAni = GetComponent<Animator>();
        if (Tutonum == 0)
        {
            // Only the camera's x is added, so x in tuto0Posi is relative to the camera while y
            // and z are absolute.
            transform.position = tuto0Posi + new Vector3(Camera.main.transform.position.x, 0, 0);
            GoState = 1;
            StartCoroutine("heroAct");
        }
        else if (Tutonum == 1)
        {
            transform.position = tuto1Posi + new Vector3(Camera.main.transform.position.x, 0, 0);
            GoState = 1;
            StartCoroutine("heroAct");
        }
    }
	/// <summary>
	/// Flips only between 1 and -1; while she is stopped at 0, nothing changes. Turning to -1 sets
	/// the LeftWalk animation.
	/// </summary>
	public void ChangeDir(){
		if (GoState == -1) {
			GoState = 1;
            ChangeDirAni(false);
		} else if (GoState == 1) {
			GoState = -1;
            ChangeDirAni(true);
        }
	}
    private void ChangeDirAni(bool isLeft){
		if(isLeft == true){
			myAni.SetBool("LeftWalk", true);
			myAni.SetBool("RightWalk", false);
		}else{
			myAni.SetBool("LeftWalk", false);
			myAni.SetBool("RightWalk", true);
		}
	}
	public void StopMove(){
		GoState = 0;
	}
	public void StartMove(){
		// She resumes rightward when myMng.InnerLB is enabled, otherwise leftward.
		if (myMng.InnerLB.enabled) {
			GoState = 1;
		} else {
			GoState = -1;
		}
	}
    public void AttackOn(bool IsUpper)
    {
        isBeamOn = true;
        LoveBeam.SetActive(true);
        // The upper beam draws at sorting order 3, slightly above centre; the lower beam draws at
        // order 4, slightly below.
        if (IsUpper == true)
        {
            LoveBeam.GetComponent<SpriteRenderer>().sortingOrder = 3;
            myAni.SetBool("UpperAttack", true);
            LoveBeam.transform.localPosition = new Vector3(0, 0.25f, 0);
        }
        else
        {
            LoveBeam.GetComponent<SpriteRenderer>().sortingOrder = 4;
            myAni.SetBool("LowerAttack", true);
            LoveBeam.transform.localPosition = new Vector3(0, -0.16f, 0);
        }
        Singleton<SoundManager>.GetInstance.LazerOn();
    }

    public void AttackOff()
    {
        LoveBeam.SetActive(false);
        myAni.SetBool("UpperAttack", false);
        myAni.SetBool("LowerAttack", false);
        Singleton<SoundManager>.GetInstance.LazerOff();
        isBeamOn = false;
    }

    public void BattleOn()
    {
        BattleFlame.SetActive(true);
    }

    /// <summary>
    /// Ends the beam, tap animation, flame and laser sounds before starting the stun.
    /// </summary>
    public void BattleOff()
    {
        LoveBeam.SetActive(false);
        myMng.TapAniOff();
        Singleton<SoundManager>.GetInstance.FlameOff();
        Singleton<SoundManager>.GetInstance.LazerOff();
        BattleFlame.SetActive(false);
        StartCoroutine(LoseStun());
    }

    IEnumerator heroAct()
    {
        while (true)
        {
            // For example, speed 50 with GoState -1 moves her 50 units left per second.
            transform.position += new Vector3(Time.deltaTime * GoState * speed, 0, 0);
            yield return null;
        }
    }

    IEnumerator LoseStun()
    {
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.hitClip);
        GameObject exp = Instantiate(Resources.Load("Prefab/ExplosionAni") as GameObject, transform.position, transform.rotation);
        exp.transform.parent = myMng.transform;
        Confusing.SetActive(true);
        myAni.SetBool("Confusing", true);
        Singleton<SoundManager>.GetInstance.BirdOn();
        float timer = 0;
        // The push runs left at 16 units per second, added on top of heroAct's own movement.
        int dir = -1;
        while (true)
        {
            timer += Time.deltaTime;
            transform.position += new Vector3(dir, 0, 0) * Time.deltaTime * 16f;
            // After just over two seconds, the stun and attack flags are cleared and Man1 is
            // released by setting Catched to false. GoState is left as it was.
            if (timer > 2)
            {
                Singleton<SoundManager>.GetInstance.BirdOff();
                Confusing.SetActive(false);
                myAni.SetBool("LowerAttack", false);
                myAni.SetBool("UpperAttack", false);
                myAni.SetBool("Confusing", false);
                myMng.Man1.GetComponent<TutoMan>().Catched = false;
                yield break;
            }

            yield return null;
        }
    }
}
