/*
 * Plays the rival girl's part in a tutorial beam battle. DoBattle shows Cla with its sound for
 * 0.65 seconds, then lights the battle flame, puts the heroine and Man1 into battle mode, starts
 * the flame sound and stretches LoveBeamL toward the given man. GoLose hides the flame and beam,
 * leaves an explosion and sends her spinning away.
 */
using UnityEngine;
using System.Collections;

public class TutoGirl : MonoBehaviour
{
    public Tutorials myMng;
    public GameObject Cla;
    public GameObject BattleFlame;
    public GameObject LoveBeamL;

    public void DoBattle(GameObject myMan)
    {
        StartCoroutine(BattleStart(myMan));
    }

    IEnumerator BattleStart(GameObject myMan)
    {
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.claClip);
        Cla.SetActive(true);
        yield return new WaitForSeconds(0.65f);
        Cla.SetActive(false);
        BattleFlame.SetActive(true);
        myMng.heroine.GetComponent<Tutohero>().BattleOn();
        myMng.Man1.GetComponent<TutoMan>().BattleOn();
        Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.flameClip);
        Singleton<SoundManager>.GetInstance.FlameOn();

        LoveBeamL.SetActive(true);
        // The x scale equals the horizontal distance to the man; for example, a girl at x 10 and a
        // man at x 40 give a scale of 30.
        LoveBeamL.transform.localScale = new Vector3(myMan.transform.position.x - transform.position.x, 1, 0);
    }

    public void GoLose()
    {
        StartCoroutine(LoseMotion(-1));
    }
    /// <summary>
    /// With IsLeft at -1, as GoLose passes, she moves right and up at 100 units per second on each
    /// axis and turns 720 degrees per second. The loop never ends, so it lasts until the object is
    /// destroyed or disabled.
    /// </summary>
    public IEnumerator LoseMotion(int IsLeft)
    {
        Singleton<SoundManager>.GetInstance.Explosion();
        GameObject exp = Instantiate(Resources.Load("Prefab/ExplosionAni") as GameObject, transform.position, transform.rotation);
        exp.GetComponent<SpriteRenderer>().sortingOrder = 5;
        // Parenting the explosion under the tutorial root means it is destroyed together with that
        // tutorial instance.
        exp.transform.parent = myMng.gameObject.transform;

        BattleFlame.SetActive(false);
        LoveBeamL.SetActive(false);
        while (true)
        {
            transform.position += new Vector3(-IsLeft, 1, 0) * Time.deltaTime * 100f;
            transform.Rotate(new Vector3(0, 0, 360) * IsLeft* Time.deltaTime * 2);
            yield return null;
        }
    }
}
