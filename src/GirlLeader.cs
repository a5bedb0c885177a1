/*
 * A leader girl paces around her start point until RunStart sends her charging sideways. CanBoom
 * then waits for the heroine's leaderBoom flag and blows her away, awarding 30 points if the
 * heroine won. Meanwhile OnTriggerStay2D ends the charge when she touches the heroine: in fever
 * mode she explodes, otherwise the heroine loses. FadeAway and FadeOut handle the spinning fly-off
 * and the two-second fade before she is destroyed.
 */
using UnityEngine;
using System.Collections;

public class GirlLeader : MonoBehaviour 
{
	int score = 30;

	/// <summary>
	/// True only while she is charging. It gates the touch check so that a hit is handled once.
	/// </summary>
	public bool running;

	public GameObject Cla;

	public Vector3 StartingPoint;
	public float MovingRange = 16f;
	public float MoveSpeed = 20f;
	public float AttackSpeed = 10f;

	public GirlAction GirlState;
	public enum GirlAction
	{
		LeftWalk,
		RightWalk,
		Fly
	}
	public Animator GirlAni;

	// Use this for initialization
	void Start () 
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

		yield return new WaitForSeconds (Random.value);

		while (true) 
		{
			if (GirlState == GirlAction.LeftWalk) 
			{
				transform.position -= new Vector3 (1, 0, 0) * MoveSpeed * Time.deltaTime;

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
	public void RunStart(bool isRight)
	{
		StartCoroutine ("CanBoom");
		// Both are started by name so that FadeAway and the trigger can stop them by name.
		StartCoroutine ("RunToHeroine", isRight);
	}
		
	public IEnumerator RunToHeroine(bool isRight)
	{
		int dir = 1;
		StopCoroutine ("RandomMove");

		Singleton<SoundManager>.GetInstance.SoundOncePlay (Singleton<SoundManager>.GetInstance.claClip);
		Cla.SetActive (true);

		yield return new WaitForSeconds (0.65f);

		Cla.SetActive (false);

		running = true;
		// isRight true sends her left (dir = -1); false sends her right.
		if (isRight)
			{
				dir = -1;
				GirlAni.SetBool ("LeftRun", true);
			}
		else
			{
				dir = 1;
				GirlAni.SetBool ("RightRun", true);
			}
			
		
		
		while (true) 
		{
			
			// Charges at three times MoveSpeed, 60 units per second by default, until FadeAway
			// stops this coroutine.
			transform.position += new Vector3 (dir, 0, 0) * MoveSpeed * 3 * Time.deltaTime;
			yield return null;
		}
	}

	public IEnumerator CanBoom()
	{
		Heroine heroineS = Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine> ();
		while (true) 
		{
			// Checked every frame, since nothing signals this coroutine directly.
			if (heroineS.leaderBoom) 
			{
				if (heroineS.HeroWin)
				{
					Singleton<SoundManager>.GetInstance.SoundOncePlay (Singleton<SoundManager>.GetInstance.scoreUpClip);
					Singleton<GameManager>.GetInstance.GetScoreStart (score, transform.position);
				}

				if (Cla.activeSelf) 
				{
					Cla.SetActive (false);
				}

				FadeAway();
				yield break;
			}
			yield return null;
		}
	}

	public IEnumerator FadeOut()
	{
		SpriteRenderer mySR = GetComponent<SpriteRenderer> ();
		float Tdegree = 1f;
		while (true) 
		{
			// Alpha drops by 0.5 per second, so the sprite fades out and is destroyed after two
			// seconds.
			Tdegree -= Time.deltaTime / 2;
			if (Tdegree <= 0) 
			{
				Destroy (gameObject);
				yield break;
			}
			mySR.color = new Color (1, 1, 1, Tdegree);
			yield return null;
		}
	}

	public void FadeAway()
	{
		GetComponent<BoxCollider2D>().enabled = false;
		running = false;
		StopCoroutine ("RunToHeroine");
		Singleton<SoundManager>.GetInstance.SoundOncePlay (Singleton<SoundManager>.GetInstance.explosionClip);
		Instantiate (Resources.Load ("Prefab/ExplosionAni") as GameObject, transform.position, transform.rotation);

		GirlAni.SetBool ("LeftRun", false);
		GirlAni.SetBool ("RightRun", false);

		// She is thrown away from the heroine. With the heroine on her left, IsLeft is -1, so she
		// flies right and up while spinning two turns per second.
		if (Singleton<GameManager>.GetInstance.heroine.transform.position.x < transform.position.x)
		{
			StartCoroutine(FadeAwayMotion(-1));
		}
		else 
		{
			StartCoroutine (FadeAwayMotion (1));
		}
		StartCoroutine (FadeOut ());
	}

	public IEnumerator FadeAwayMotion(int IsLeft)
	{
		while (true) 
		{
			transform.position += new Vector3 (-IsLeft, 1, 0) * Time.deltaTime * 100;
			transform.Rotate (new Vector3 (0, 0, 360) * IsLeft * Time.deltaTime * 2);

			yield return null;
		}
	}

	void OnTriggerStay2D(Collider2D col)
	{
		if (running && col.name == "Heroine")
		{
			// In fever mode the touch explodes her without awarding points. CanBoom is stopped
			// first so it cannot run FadeAway a second time.
			if (Singleton<GameManager>.GetInstance.FeverMode)
			{
				StopCoroutine ("CanBoom");
				FadeAway ();
			}
			else 
			{
				// Otherwise the heroine loses and the leader only fades out, without an explosion.
				col.GetComponent<Heroine> ().Lose ();
				running = false;
				StartCoroutine (FadeOut ());
			}
		}
	}
}
