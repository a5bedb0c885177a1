/*
 * A girl paces around her start point until StartBattle is called. StartBattle removes her from
 * every other man's competing list and runs Battle. Battle shows a clap effect, then a beam and
 * flame, and drains the man's BattleStat each frame until Lose or Win clears the Battle animator
 * bool. Lose throws her off spinning until she is far from the heroine. Win turns her round once
 * the man is close, then fades both of them out and destroys them.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class Girl : MonoBehaviour 
{
	/// <summary>
	/// When true, the girl is detached from her parent and never roams, and both GirlCatchCollider
	/// and StartBattle skip the list bookkeeping for her.
	/// </summary>
	public bool obeyer;

	public GameObject Cla;
	public GameObject BattleFlame;
	public GameObject LoveBeamL;
	public GameObject LoveBeamR;

	public Vector3 StartingPoint;
	public float MovingRange = 16f;
	public float MoveSpeed = 20f;
	public float AttackSpeed = 10f;

	/// <summary>
	/// Men whose catch trigger currently overlaps this girl. GirlCatchCollider adds and removes
	/// entries.
	/// </summary>
	public List<GameObject>LovedManlist = new List<GameObject>();

	public GirlAction GirlState;
	public enum GirlAction
	{
		LeftWalk,
		RightWalk,
		Battle,
		Fly
	}
	public Animator GirlAni;

	// Use this for initialization
	void Start ()
	{
		if (obeyer) 
		{
			transform.parent = null;
			return;
		}
		else
		{
			Starter ();
		}

	}

	public void Starter()
	{
		
		StartingPoint = transform.position;

		if (Random.value > 0.5) 
		{
			GirlState = GirlAction.RightWalk;
		} 
		else 
		{
			GirlState = GirlAction.LeftWalk;
		}

		// Started by name so that Battle can stop it with StopCoroutine("RandomMove").
		StartCoroutine ("RandomMove");
	}

	public IEnumerator RandomMove()
	{
		if (GirlState == GirlAction.RightWalk) 
		{
			GirlAni.SetBool ("RightWalk", true);
			GirlAni.SetBool ("LeftWalk", false);

		} 
		else 
		{
			GirlAni.SetBool ("RightWalk", false);
			GirlAni.SetBool ("LeftWalk", true);
		}

		// A random delay under one second keeps the girls from moving in step.
		yield return new WaitForSeconds (Random.value);

		while (true) 
		{
			if (GirlState == GirlAction.LeftWalk) 
			{
				transform.position -= new Vector3 (1, 0, 0) * MoveSpeed * Time.deltaTime;

				// She walks between StartingPoint.x - MovingRange and StartingPoint.x +
				// MovingRange, pausing one second at each end. With the defaults she paces 16
				// units either side of her start at 20 units per second.
				if (transform.position.x <= StartingPoint.x - MovingRange) 
				{
					yield return new WaitForSeconds (1.0f);

					GirlState = GirlAction.RightWalk;
					GirlAni.SetBool ("RightWalk", true);
					GirlAni.SetBool ("LeftWalk", false);
				}

			}
			else 
			{
				transform.position += new Vector3 (1, 0, 0) * MoveSpeed * Time.deltaTime;

				if (transform.position.x >= StartingPoint.x + MovingRange) 
				{
					yield return new WaitForSeconds (1.0f);

					GirlState = GirlAction.LeftWalk;
					GirlAni.SetBool ("RightWalk", false);
					GirlAni.SetBool ("LeftWalk", true);
				}
			}
			yield return null;
		}
	}



	public void StartBattle(GameObject MyMan)
	{
		int i = LovedManlist.Count;
		if (!obeyer) 
		{
			for (int j = 0; j < i; j++)
			{
				// Every other man who overlapped this girl drops her from his competing list, so
				// MyMan is left as her only opponent.
				if (LovedManlist [j] != MyMan) {
					LovedManlist [j].GetComponent<Man> ().CompeteGirlList.Remove (gameObject);
				}
			}
		}
		StartCoroutine (Battle (MyMan));
	}

	public IEnumerator Battle(GameObject MyMan)
	{
		if (MyMan.transform.position.x > transform.position.x) 
		{
			GirlAni.SetBool ("RightWalk", true);
			GirlAni.SetBool ("LeftWalk", false);
		} 
		else 
		{
			GirlAni.SetBool ("RightWalk", false);
			GirlAni.SetBool ("LeftWalk", true);
		}

		StopCoroutine("RandomMove");
		Singleton<SoundManager>.GetInstance.SoundOncePlay (Singleton<SoundManager>.GetInstance.claClip);
		Cla.SetActive (true);

		yield return new WaitForSeconds (0.65f);

		Cla.SetActive (false);
		BattleFlame.SetActive(true);

		if (MyMan.transform.position.x > transform.position.x) 
		{
			LoveBeamL.SetActive (true);
			// The beam's x scale equals the horizontal gap. For example, a man at x = 40 and a
			// girl at x = 10 gives a scale of 30.
			LoveBeamL.transform.localScale = new Vector3 (MyMan.transform.position.x - transform.position.x, 1,0);
		} 
		else 
		{
			LoveBeamR.SetActive (true);
			LoveBeamR.transform.localScale = new Vector3 (transform.position.x - MyMan.transform.position.x, 1,0);
		}
		// All battles share the heroine's flame, so the flame sound and FlameOn fire only while
		// that flame is inactive.
		if (!Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine> ().BattleFlame.activeSelf) 
		{
			Singleton<SoundManager>.GetInstance.SoundOncePlay (Singleton<SoundManager>.GetInstance.flameClip);
			Singleton<SoundManager>.GetInstance.FlameOn ();
			Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().BattleFlame.SetActive(true);
		}
		GirlAni.SetBool ("Battle", true);



		while (true) 
		{
			// Drains the man's BattleStat by AttackSpeed per second (10 by default) until Lose or
			// Win sets the Battle bool to false.
			MyMan.GetComponent<Man>().BattleStat -= Time.deltaTime * AttackSpeed;

			if (GirlAni.GetBool ("Battle") == false)
				{
				yield break;
				} 
			yield return null;
		}
	}

	public void Lose(GameObject MyMan)
	{
		Singleton<SoundManager>.GetInstance.FlameOff ();
		GetComponent<BoxCollider2D>().enabled = false;
		Singleton<SoundManager>.GetInstance.Explosion ();
		MyMan.GetComponent<Man> ().CompeteGirlList.Remove (gameObject);
		Instantiate (Resources.Load ("Prefab/ExplosionAni") as GameObject, transform.position, transform.rotation);
		// Clearing Battle also ends the Battle coroutine on its next frame.
		GirlAni.SetBool ("Battle", false);



		BattleFlame.SetActive (false);
		LoveBeamL.SetActive (false);
		LoveBeamR.SetActive (false);

		// She flies away from the man. With the man on her left, IsLeft is -1, so she moves right
		// and up.
		if (MyMan.transform.position.x < transform.position.x)
		{
			StartCoroutine(LoseMotion(-1));
		}
		else 
		{
			StartCoroutine (LoseMotion (1));
		}
	}

	public IEnumerator LoseMotion(int IsLeft)
	{
		while (true) 
		{
			// She keeps flying and spinning at two turns per second until she is more than 200
			// units from the heroine, and is then destroyed.
			if (Vector3.Distance (Singleton<GameManager>.GetInstance.heroine.transform.position, transform.position) > 200)
			{
				Destroy (gameObject);
				yield break;
			}
			transform.position += new Vector3 (-IsLeft, 1, 0) * Time.deltaTime * 100;
			transform.Rotate (new Vector3 (0, 0, 360) * IsLeft * Time.deltaTime * 2);

			yield return null;
		}
	}

	public void Win(GameObject MyMan)
	{
		Singleton<SoundManager>.GetInstance.FlameOff ();
		MyMan.GetComponent<Man> ().RemoveMyInfo ();

		GirlAni.SetBool ("Battle", false);
		BattleFlame.SetActive (false);
		LoveBeamL.SetActive (false);
		LoveBeamR.SetActive (false);

		StartCoroutine (WinGo (MyMan));
	}

	public IEnumerator WinGo(GameObject MyMan)
	{
		int isLeft = 0;
		bool Go = false;

		SpriteRenderer MySprite = GetComponent<SpriteRenderer> ();
		SpriteRenderer ManSprite = MyMan.GetComponent<SpriteRenderer> ();

		float Tdegree = 1f;

		while (true) 
		{
			// Nothing moves or fades until the gap between them is above 16 and below 20. At that
			// point, once only, she waits a second and turns round.
			if (Mathf.Abs (MyMan.transform.position.x - transform.position.x) < 20) 
			{
				if(Mathf.Abs (MyMan.transform.position.x - transform.position.x) > 16 && !Go)
				{
					Go = true;
					yield return new WaitForSeconds (1);
					if (GirlAni.GetBool ("LeftWalk")) 
					{
						// isLeft records her old facing. The step below moves by -isLeft, so a
						// girl who was walking left now drifts right at 20 units per second.
						isLeft = -1;
						GirlAni.SetBool ("RightWalk", true);
						GirlAni.SetBool ("LeftWalk", false);
					} 
					else 
					{
						isLeft = 1;
						GirlAni.SetBool ("LeftWalk", true);
						GirlAni.SetBool ("RightWalk", false);
					}
					yield return null;
					continue;
				}
			}

			if (Go) 
			{
				transform.position += new Vector3 (-1, 0, 0) * Time.deltaTime * isLeft * 20;

				// Alpha falls by 0.5 per second, so both sprites fade out over two seconds before
				// both objects are destroyed.
				Tdegree -= Time.deltaTime / 2;
				if (Tdegree <= 0) 
				{
					Destroy (MyMan);
					Destroy (gameObject);
					yield break;
				}
				MySprite.color = new Color (1, 1, 1, Tdegree);
				ManSprite.color = new Color (1, 1, 1, Tdegree);
			}
			yield return null;
		}
	}
}
