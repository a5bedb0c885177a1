/*
 * Runs an ending in which the heroine walks in with the men, stops at the origin and smiles, then
 * walks on while the EndDirManager closes the scene. Start finds the manager on the object named
 * Starter and registers this object as its EndScene before starting Ending. Ending waits on a
 * bounded Walking run, holds idle and smile poses on timers, then leaves an unbounded Walking
 * running and calls Closing(false). Skip cuts straight to that final walking state and calls
 * Closing(true) instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class End1 : MonoBehaviour
{
    public EndDirManager EndManager;
    public GameObject endCircle;
    public GameObject Heroine;
    public GameObject[] Man;
    public GameObject[] Roads;
    /// <summary>
    /// Index of the road tile to recycle next, in the range 0 to 2; shared by every Walking
    /// coroutine that is running.
    /// </summary>
    int index = 0;

    void Start()
    {
        GameObject go = GameObject.Find("Starter");
        EndManager = go.GetComponent<EndDirManager>();
        EndManager.EndScene = this.gameObject;
        // Started by name so that Skip can halt it with StopCoroutine("Ending").
        StartCoroutine("Ending");
        Debug.Log("End1Start");
    }

    public IEnumerator Ending()
    {
        for (int i = 0; i < Man.Length; i++)
        {
            Heroine.GetComponent<Animator>().speed = 0.5f;
            Man[i].GetComponent<Animator>().speed = 0.5f;
            Man[i].GetComponent<Animator>().SetBool("LeftWalk", false);
            Man[i].GetComponent<Animator>().SetBool("CatchedRightWalk", true);
            Man[i].GetComponent<Animator>().Play("CatchedRightWalk");
        }
        // Blocks until the heroine passes x = 0; the camera stays still during this run.
        yield return StartCoroutine(Walking(true));
        Heroine.GetComponent<Animator>().SetBool("Idle", true);
        for (int i = 0; i < Man.Length; i++)
        {
            Man[i].GetComponent<Animator>().SetBool("LoveIdle", true);
        }
        yield return new WaitForSeconds(1f);
        Heroine.GetComponent<Animator>().speed = 1;
        Heroine.GetComponent<Animator>().SetBool("Smile", true);
        yield return new WaitForSeconds(2f);
        Debug.Log("why??");
        Heroine.GetComponent<Animator>().speed = 0.5f;
        Heroine.GetComponent<Animator>().SetBool("Idle", false);
        Heroine.GetComponent<Animator>().SetBool("Smile", false);
        for (int i = 0; i < Man.Length; i++)
        {
            Heroine.GetComponent<Animator>().speed = 0.5f;
            Man[i].GetComponent<Animator>().speed = 0.5f;
            Man[i].GetComponent<Animator>().SetBool("LeftWalk", false);
            Man[i].GetComponent<Animator>().SetBool("CatchedRightWalk", true);
            Man[i].GetComponent<Animator>().SetBool("LoveIdle", false);
            Man[i].GetComponent<Animator>().Play("CatchedRightWalk");
        }
        StartCoroutine(Walking(false));
        EndManager.SkipButton.SetActive(false);

        EndManager.Closing(false);
    }

    /// <summary>
    /// With Limit true, the heroine walks until x exceeds 0, is snapped back to exactly 0 and the
    /// coroutine ends. With Limit false, it never ends, and the camera follows her x with z fixed
    /// at -10. In both modes, 192-unit road tiles jump 576 units ahead as she passes them.
    /// </summary>
    public IEnumerator Walking(bool Limit)
    {
        float speed = 25f;

        while (true)
        {
            Heroine.transform.position += new Vector3(speed * Time.deltaTime, 0, 0);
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
            if (Heroine.transform.position.x > 0 && Limit)
            {
                Heroine.transform.position = new Vector3(0, Heroine.transform.position.y, 0);
                yield break;
            }
            yield return null;
        }
    }
    /// <summary>
    /// Scales GO linearly from StartSize to EndSize over period seconds; for example, 1 to 0 over 2
    /// seconds gives 0.5 after one second. The last frame snaps to EndSize, so a Timer that runs
    /// past period leaves no scale beyond the target.
    /// </summary>
    public IEnumerator Reduce(GameObject GO, float period, float StartSize, float EndSize)
    {
        float Timer = 0;
        while (true)
        {
            Timer += Time.deltaTime;
            float nowSize = StartSize + ((EndSize - StartSize) * (Timer / period));
            Debug.Log(nowSize);
            GO.transform.localScale = new Vector3(nowSize, nowSize, 1);
            if (Timer >= period)
            {
                GO.transform.localScale = new Vector3(EndSize, EndSize, 1);
                yield break;
            }
            yield return null;
        }
    }

    void StartSkip()
    {
        StartCoroutine(Skip());
    }

    /// <summary>
    /// Finishes in its first step: it stops the named Ending, starts the unbounded walk, closes
    /// with true, puts the heroine at x = 0 and returns every animator to half-speed walking.
    /// </summary>
    public IEnumerator Skip()
    {
        StopCoroutine("Ending");
        StartCoroutine(Walking(false));
        EndManager.Closing(true);
        Heroine.transform.position = new Vector3(0, Heroine.transform.position.y, 0);
        Heroine.GetComponent<Animator>().speed = 0.5f;
        Heroine.GetComponent<Animator>().SetBool("Idle", false);
        Heroine.GetComponent<Animator>().SetBool("Smile", false);
        for (int i = 0; i < Man.Length; i++)
        {
            Heroine.GetComponent<Animator>().speed = 0.5f;
            Man[i].GetComponent<Animator>().speed = 0.5f;
            Man[i].GetComponent<Animator>().SetBool("LeftWalk", false);
            Man[i].GetComponent<Animator>().SetBool("CatchedRightWalk", true);
            Man[i].GetComponent<Animator>().SetBool("LoveIdle", false);
            Man[i].GetComponent<Animator>().Play("CatchedRightWalk");
        }
        yield break;
    }
}
