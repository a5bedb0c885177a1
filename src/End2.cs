/*
 * Runs an ending in which the heroine, the men and the CarpetMan objects walk in, stop at the
 * origin and pose, then walk on as the EndDirManager closes the scene. Start finds the manager on
 * the Starter object, registers this object as its EndScene and starts Ending by name. Ending
 * chains RightWalk, a bounded Walking run, Idle, a two-second smile and SmileToRightWalk. It then
 * leaves an unbounded Walking running and calls Closing(false). Skip jumps to that final state and
 * calls Closing(true).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class End2 : MonoBehaviour
{
    public EndDirManager EndManager;
    public GameObject Particles;
    public GameObject[] Roads;
    public GameObject Heroine;
    public GameObject RedCarpet;
    public GameObject CarpetTale;
    public GameObject[] CarpetMan;
    public GameObject[] Man;
    int index = 0;

    void Start()
    {
        GameObject go = GameObject.Find("Starter");
        EndManager = go.GetComponent<EndDirManager>();
        EndManager.EndScene = this.gameObject;
        StartCoroutine("Ending");
    }

    public IEnumerator Ending()
    {
        RightWalk();
        // Waits until the bounded walk brings the heroine to x = 0.
        yield return StartCoroutine("Walking", true);
        Idle();
        yield return new WaitForSeconds(1f);
        Heroine.GetComponent<Animator>().speed = 1;
        Heroine.GetComponent<Animator>().SetBool("Smile", true);
        yield return new WaitForSeconds(2f);
        SmileToRightWalk();
        StartCoroutine(Walking(false));
        EndManager.SkipButton.SetActive(false);

        EndManager.Closing(false);
    }

    public IEnumerator Walking(bool Limit)
    {
        float speed = 25f;

        while (true)
        {
            Heroine.transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
            // Only the first CarpetMan is carried along with the heroine, so CarpetMan must not be
            // empty.
            CarpetMan[0].transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
            // When the heroine passes the current 192-unit tile's right edge, the tile moves three
            // widths (576) ahead. Index steps 0, 1, 2 and then wraps, so Roads needs at least
            // three tiles.
            if (Heroine.transform.position.x >= Roads[index].transform.position.x + 192)
            {
                Roads[index].transform.position += new Vector3(192 * 3, 0, 0);
                if (index == 2)
                {
                    index = 0;
                }
                else
                {
                    index += 1;
                }
            }
            if (!Limit)
            {
                Camera.main.transform.position = new Vector3(Heroine.transform.position.x, Camera.main.transform.position.y, -10);
            }
            // In bounded mode, the heroine is clamped to exactly x = 0 and the loop exits, which
            // ends the coroutine. The camera moves only in unbounded mode.
            if (Heroine.transform.position.x > 0 && Limit)
            {
                Heroine.transform.position = new Vector3(0, Heroine.transform.position.y, 0);
                break;
            }
            yield return null;
        }
    }

    void StartSkip()
    {
        StartCoroutine(Skip());
    }

    public IEnumerator Skip()
    {


        EndManager.Closing(true);

        Heroine.transform.position = new Vector3(0, Heroine.transform.position.y, 0);
        // Places the first CarpetMan 83 units right of the heroine, who was just put at x = 0.
        CarpetMan[0].transform.position = new Vector3(Heroine.transform.position.x + 83, CarpetMan[0].transform.position.y, 0);
        SmileToRightWalk();
        // Ending was started by name, so it can be halted by name before the endless walk begins.
        StopCoroutine("Ending");
        StartCoroutine(Walking(false));
        yield break;
    }

    /// <summary>
    /// Sets half animation speed on the heroine and the men, and switches every CarpetMan and Man
    /// animator into CatchedRightWalk.
    /// </summary>
    void RightWalk()
    {
        Heroine.GetComponent<Animator>().speed = 0.5f;
        for (int i = 0; i < CarpetMan.Length; i++)
        {
            CarpetMan[i].GetComponent<Animator>().Play("CatchedRightWalk");
            CarpetMan[i].GetComponent<Animator>().SetBool("LeftWalk", false);
            CarpetMan[i].GetComponent<Animator>().SetBool("CatchedRightWalk", true);
        }
        for (int i = 0; i < Man.Length; i++)
        {
            Heroine.GetComponent<Animator>().speed = 0.5f;
            Man[i].GetComponent<Animator>().speed = 0.5f;
            Man[i].GetComponent<Animator>().SetBool("LeftWalk", false);
            Man[i].GetComponent<Animator>().SetBool("CatchedRightWalk", true);
            Man[i].GetComponent<Animator>().Play("CatchedRightWalk");
        }
    }
    /// <summary>
    /// Holds the pose: LoveIdle on every CarpetMan and Man, Idle on the heroine and the red carpet.
    /// </summary>
    void Idle()
    {
        for (int i = 0; i < CarpetMan.Length; i++)
        {
            CarpetMan[i].GetComponent<Animator>().SetBool("LoveIdle", true);
        }
        Heroine.GetComponent<Animator>().SetBool("Idle", true);
        RedCarpet.GetComponent<Animator>().SetBool("Idle", true);
        for (int i = 0; i < Man.Length; i++)
        {
            Man[i].GetComponent<Animator>().SetBool("LoveIdle", true);
        }
    }

    /// <summary>
    /// Clears every flag that Idle and the smile set and restores half-speed CatchedRightWalk on
    /// the men; both the normal ending and Skip use it.
    /// </summary>
    void SmileToRightWalk()
    {
        Heroine.GetComponent<Animator>().speed = 0.5f;
        Heroine.GetComponent<Animator>().SetBool("Idle", false);
        Heroine.GetComponent<Animator>().SetBool("Smile", false);
        RedCarpet.GetComponent<Animator>().SetBool("Idle", false);
        for (int i = 0; i < CarpetMan.Length; i++)
        {
            CarpetMan[i].GetComponent<Animator>().SetBool("LoveIdle", false);
        }
        for (int i = 0; i < Man.Length; i++)
        {
            Heroine.GetComponent<Animator>().speed = 0.5f;
            Man[i].GetComponent<Animator>().speed = 0.5f;
            Man[i].GetComponent<Animator>().SetBool("LeftWalk", false);
            Man[i].GetComponent<Animator>().SetBool("CatchedRightWalk", true);
            Man[i].GetComponent<Animator>().SetBool("LoveIdle", false);
            Man[i].GetComponent<Animator>().Play("CatchedRightWalk");
        }
    }
}
