/*
 * Spawns a Leaves copy every cycle seconds at a random x between two bounds, both raised by half
 * of DataManager's admobHeight.
 */
using UnityEngine;
using System.Collections;

public class LeavesParticle : MonoBehaviour 
{
	public Vector3 LeftPosition;
	public Vector3 RightPosition;
	public GameObject Leaves;
	public float cycle = 0.2f;

	// Use this for initialization
	void Start () {
		LeftPosition += new Vector3 (0, Singleton<DataManager>.GetInstance.admobHeight / 2,0);
		RightPosition += new Vector3 (0, Singleton<DataManager>.GetInstance.admobHeight / 2,0);
		StartCoroutine("Regener");

	}
	
	IEnumerator Regener () 
	{
		while (true) 
		{	
			float xposi = Random.Range (LeftPosition.x, RightPosition.x);
			// Spawn points are relative to this object, with z pushed to 10.
			Instantiate (Leaves,transform.position + new Vector3 (xposi, LeftPosition.y, 10),transform.rotation);
			yield return new WaitForSeconds (cycle);
			// Adds one more frame after each wait.
			yield return null;
		}
	}
}
