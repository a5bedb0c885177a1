/*
 * Links a man to the girls his catch trigger touches. Entering adds each to the other's list and
 * leaving removes them; obeyer men and obeyer girls take no part.
 */
using UnityEngine;
using System.Collections;

public class GirlCatchCollider : MonoBehaviour 
{
	public Man MyMan;

	void Awake () {
	
	}

	void Start ()
	{
		GetComponent<BoxCollider2D> ().enabled = false;
		StartCoroutine (Starter ());
		if (MyMan.isObeyer) {
			gameObject.SetActive (false);
		}
	}

	IEnumerator Starter()
	{
		// The collider is enabled only when this zero-second wait resumes, not during Start
		// itself.
		yield return new WaitForSeconds (0f);
		GetComponent<BoxCollider2D> ().enabled = true;
		yield break;
	}


	void OnTriggerEnter2D (Collider2D col) 
	{
		if (col.tag == "Girl" && MyMan.ManState != Man.ManAction.Catched)
		{
			if (!col.gameObject.GetComponent<Girl> ().obeyer) {
				col.gameObject.GetComponent<Girl> ().LovedManlist.Add (MyMan.gameObject);
				MyMan.CompeteGirlList.Add (col.gameObject);
			}
		}
	}

	void OnTriggerExit2D(Collider2D col)
	{
		if (col.tag == "Girl") 
		{
			if (!col.GetComponent<Girl> ().obeyer) {
				col.gameObject.GetComponent<Girl> ().LovedManlist.Remove (MyMan.gameObject);
				MyMan.CompeteGirlList.Remove (col.gameObject);
			}
		}
	}
}
