/*
 * A second rival girl. Once Detect is called, she shows Cla with its sound for 0.65 seconds and
 * then runs toward the heroine at MoveSpeed. When she first gets close, she breaks up the beam
 * battle: the heroine is stunned, Man1 and the other girl are blown away, and this girl fades out
 * and destroys herself.
 */
using UnityEngine;
using System.Collections;

public class TutoGirlL : MonoBehaviour
{
    public Tutorials tuto;
    public GameObject Cla;
    public float MoveSpeed = 70f;
    Animator GirlAni;

    public void Detect()
    {
        // The Animator is fetched here rather than in Start, so RunToHeroine depends on Detect
        // having run first.
        GirlAni = GetComponent<Animator>();
        StartCoroutine(RunToHeroine(true));
    }

    public IEnumerator RunToHeroine(bool isLeft)
    {
        int dir = 1;
        // Stops a RandomMove coroutine started by name on this component, if one is running.
        StopCoroutine("RandomMove");

        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.claClip);
        Cla.SetActive(true);
        yield return new WaitForSeconds(0.65f);
        Cla.SetActive(false);
        if (isLeft)
        {
            dir = -1;
            GirlAni.SetBool("LeftRun", true);
        }
        else
        {
            dir = 1;
            GirlAni.SetBool("RightRun", true);
        }
        Tutohero tutoHeroS = tuto.heroine.GetComponent<Tutohero>();
        bool Wait = true;
        while (true)
        {
            transform.position += new Vector3(dir, 0, 0) * MoveSpeed * Time.deltaTime;
            // The difference is signed, so while she runs left it fires once she is less than 8
            // units right of the heroine. For example, at x 57 with the heroine at x 50 the
            // difference is 7. Wait keeps the break-up to one time while the run goes on.
            if (transform.position.x - tutoHeroS.transform.position.x < 8 && Wait == true)
            {
                tutoHeroS.BattleOff();
                tuto.Man1.GetComponent<TutoMan>().BattleCrush();
                tuto.Girl.GetComponent<TutoGirl>().GoLose();
                StartCoroutine(FadeOut());
                Wait = false;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Alpha falls from 1 by the frame time, and the object is destroyed after about one second.
    /// Destroying it also ends the endless RunToHeroine loop.
    /// </summary>
    public IEnumerator FadeOut()
    {
        SpriteRenderer mySR = GetComponent<SpriteRenderer>();
        float Tdegree = 1;
        while (true)
        {
            Tdegree -= Time.deltaTime;
            if (Tdegree <= 0)
            {
                Destroy(gameObject);
                yield break;
            }
            mySR.color = new Color(1, 1, 1, Tdegree);
            yield return null;
        }
    }
}
