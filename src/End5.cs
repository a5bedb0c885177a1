/*
 * Runs the ending scene. The heroine and the carpet bearers walk right until she reaches x = 0,
 * then they stand idle for a second and she smiles for two. After that they all walk on with the
 * camera following, while road pieces are recycled ahead of her. Start hands this object to the
 * EndDirManager on the object named "Starter" and launches Ending. Skip cuts the sequence short by
 * stopping Ending and jumping to the final walk.
 */
using System.Collections;
using UnityEngine;



public class End5 : MonoBehaviour
{
	public EndDirManager EndManager;
	public GameObject Particles;
	public GameObject[] Roads;

	public GameObject Heroine;
	public GameObject RedCarpet;
	public GameObject CarpetTale;
	public GameObject[] CarpetMan;
	public GameObject[] Man;
	/// <summary>
	/// Index of the rearmost Roads entry. It cycles 0, 1, 2, so Roads needs at least three entries.
	/// </summary>
	int index;


	// Use this for initialization
	void Start () {
		Particles.SetActive(true);
		GameObject Starter = GameObject.Find("Starter");
		EndManager = Starter.GetComponent<EndDirManager>();
		EndManager.EndScene = gameObject;
		// Started by name so that Skip can stop it with StopCoroutine("Ending").
		StartCoroutine("Ending");

	}
	
	public IEnumerator Ending()
	{

		RightWalk ();
		// Waits for Walking to return, which with Limit true happens once the heroine passes x =
		// 0.
		yield return StartCoroutine("Walking", true);
		Idle ();
		yield return new WaitForSeconds (1);

		Heroine.GetComponent<Animator> ().speed = 1f;
		Heroine.GetComponent<Animator> ().SetBool ("Smile", true);
		yield return new WaitForSeconds (2);

		SmileToRightWalk ();

		// Not awaited, so the endless walk goes on while the skip button is hidden and the closing
		// begins.
		StartCoroutine (Walking (false));
		EndManager.SkipButton.SetActive (false);
		EndManager.Closing (false);
		yield break;
	}

	public IEnumerator Walking(bool Limit)
	{
		float speed = 25f;

		while (true) 
		{
			Heroine.transform.position += new Vector3 (speed * Time.deltaTime, 0, 0);
			CarpetMan [0].transform.position += new Vector3 (speed * Time.deltaTime, 0, 0);

			// When the heroine is 192 past the rearmost road, that piece jumps 576 ahead. For
			// example, a road at x = 0 moves to x = 576 when she reaches 192, and index moves to
			// the next piece.
			if (Heroine.transform.position.x >= Roads [index].transform.position.x + 192) 
			{
				Roads[index].transform.position += new Vector3 (576, 0, 0);

				if (index == 2) 
				{
					index = 0;
				} 
				else 
				{
					index++;
				}
			}

			if (Limit == false) 
			{
				Camera.main.transform.position = new Vector3 (Heroine.transform.position.x, Camera.main.transform.position.y, -10);
			}


			// With Limit true the walk ends here, snapping the heroine onto x = 0 exactly. With
			// Limit false this loop never ends.
			if (Heroine.transform.position.x > 0 && Limit)
			{
				Heroine.transform.position = new Vector3 (0, Heroine.transform.position.y, 0);
				break;
			}
			yield return null;
		}
		yield break;
	}

	private void StartSkip()
	{
		StartCoroutine (Skip ());
	}

	public IEnumerator Skip()
	{


		EndManager.Closing (true);
		Heroine.transform.position =  new Vector3 (0, Heroine.transform.position.y, 0);
		// Sets the first carpet bearer 83 units ahead of the heroine, because she has just been
		// moved to x = 0.
		CarpetMan [0].transform.position = new Vector3 (Heroine.transform.position.x + 83, CarpetMan [0].transform.position.y, 0);
		SmileToRightWalk ();

		StopCoroutine ("Ending");
		StartCoroutine (Walking (false));

		yield break;
	}

	//--------------RightWalk--------------------
	private void RightWalk()
	{
		Heroine.GetComponent<Animator> ().speed = 0.5f;
		for (int i = 0; i < CarpetMan.Length; i++) 
		{
			CarpetMan[i].GetComponent<Animator> ().Play ("CatchedRightWalk");
			CarpetMan[i].GetComponent<Animator> ().SetBool ("LeftWalk", false);
			CarpetMan[i].GetComponent<Animator> ().SetBool ("CatchedRightWalk", true);
		}
		for (int i = 0; i < Man.Length; i++) 
		{
			Heroine.GetComponent<Animator> ().speed = 0.5f;

			Man[i].GetComponent<Animator> ().speed = 0.5f;
			Man[i].GetComponent<Animator> ().SetBool ("LeftWalk", false);
			Man[i].GetComponent<Animator> ().SetBool ("CatchedRightWalk", true);
			Man[i].GetComponent<Animator> ().Play ("CatchedRightWalk");
		}

	}
	private void Idle()
	{
		for (int i = 0; i < CarpetMan.Length; i++) 
		{
			CarpetMan[i].GetComponent<Animator> ().SetBool ("LoveIdle", true);
		}
		Heroine.GetComponent<Animator> ().SetBool ("Idle", true);

		RedCarpet.GetComponent<Animator> ().SetBool ("Idle", true);

		for (int i = 0; i < Man.Length; i++) 
		{
			Man[i].GetComponent<Animator> ().SetBool ("LoveIdle", true);
		}
	}
	private void SmileToRightWalk()
	{
		Heroine.GetComponent<Animator> ().speed = 0.5f;
		Heroine.GetComponent<Animator> ().SetBool ("Idle", false);
		Heroine.GetComponent<Animator> ().SetBool ("Smile", false);

		RedCarpet.GetComponent<Animator> ().SetBool ("Idle", false);
		for (int i = 0; i < CarpetMan.Length; i++) 
		{
			CarpetMan[i].GetComponent<Animator> ().SetBool ("LoveIdle", false);
		}
		for (int i = 0; i < Man.Length; i++) 
		{
			Heroine.GetComponent<Animator> ().speed = 0.5f;

			Man[i].GetComponent<Animator> ().speed = 0.5f;
			Man[i].GetComponent<Animator> ().SetBool ("LeftWalk", false);
			Man[i].GetComponent<Animator> ().SetBool ("CatchedRightWalk", true);
			Man[i].GetComponent<Animator> ().SetBool ("LoveIdle", false);
			Man[i].GetComponent<Animator> ().Play ("CatchedRightWalk");
		}
	}

}
