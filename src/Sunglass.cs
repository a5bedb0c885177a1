/*
 * Slides the sunglasses toward the target object's current position and waits waitTime there. They
 * then jump back to the start height at the target's x, and the cycle repeats while the object is
 * enabled.
 */
using UnityEngine;
using System.Collections;

public class Sunglass : MonoBehaviour 
{
    public Vector3 StartPosi;
    public GameObject targetPosiO;
    Vector3 targetPosi;
    public float moveSpeed = 10f;
    public float waitTime = 2f;

    bool FirstGo;

	// Use this for initialization
	void Awake ()
    {
        StartPosi = this.transform.position;
        targetPosi = targetPosiO.transform.position;
        StartCoroutine("WearGlass");
        // Awake runs before the first OnEnable, so FirstGo stops that call from starting a second
        // WearGlass.
        FirstGo = true;
    }

    void OnEnable()
    {
        if (FirstGo)
        {
            FirstGo = false;
        }
        else
        {
            // Disabling the object stops its coroutines, so each later enable has to start the
            // loop again.
            StartCoroutine("WearGlass");
        }
        
    }

    private void StartWS()
    {
        StopCoroutine("WearGlass");
        StartCoroutine("WearGlass");
    }

    IEnumerator WearGlass()
    {

        while (true)
        {
            // MoveTowards never overshoots, so the glasses land exactly on the target and the
            // equality check below can succeed.
            this.transform.position = Vector3.MoveTowards(this.transform.position, targetPosiO.transform.position, moveSpeed * Time.deltaTime);

            if (this.transform.position == targetPosiO.transform.position)
            {
                yield return new WaitForSeconds(waitTime);
                this.transform.position = new Vector3(targetPosiO.transform.position.x, StartPosi.y, 0);
                StartWS();
            }

            yield return null;
        }
    }
}
