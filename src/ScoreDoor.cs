/*
 * Scores followers as they pass through while On is set. A man with the same name as the previous
 * one adds his ComboScore to the running total; a different name restarts it. The last follower,
 * or the heroine arriving with no followers, calls Ending. GetScore shows each total as a label
 * that rises and fades.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScoreDoor : MonoBehaviour {

	public bool On;
	public GameObject ComboObject;
	public int Combo;

	void OnTriggerEnter2D(Collider2D col){
		if(On){
		    if(col.tag == "Man"){
		    	Man manS = col.GetComponent<Man>();
				// True for the highest slot, meaning the last man in the heroine's list.
				if(manS.CatchedIndex == Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().CatchedManList.Count-1){
					Singleton<GameManager>.GetInstance.Ending();
				}
				if(ComboObject == null){
					ComboObject = col.gameObject;
					Combo = manS.ComboScore;
				}
				else if(col.gameObject.name == ComboObject.name){
						Combo += manS.ComboScore;
				}
				else{
					ComboObject = col.gameObject;
					Combo = manS.ComboScore;
				}
				bool IsCombo = true;
				// A total equal to a single ComboScore marks the start of a run and gets the plain
				// sound and white text.
				if(Combo == manS.ComboScore)
				{
					IsCombo = false;
				}
				StartCoroutine(GetScore(Combo,IsCombo));	
				Singleton<GameManager>.GetInstance.ScoreUp(Combo);
        	}
        	else if(col.name == "Heroine"){
        		if(Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().CatchedManList.Count == 0){
        			StartCoroutine(GetScore(0,false));	
					Singleton<GameManager>.GetInstance.Ending();
        		}
        	}
    	}

	}

	public IEnumerator GetScore(int Score, bool isCombo){
		float speed = 16.0f;
		float timer = 0;

		Color ScoreColor = new Color(1,1,1,1);
		GameObject ScoreUp = Instantiate(Resources.Load("Prefab/Score") as GameObject,transform.position,transform.rotation);
		ScoreUp ScoreUpS = ScoreUp.GetComponent<ScoreUp>();
		ScoreUpS.SetText(Score+"");
		if(isCombo)
		{
			Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.comboScoreUpClip);
			ScoreColor = new Color32(255, 242, 0, 255);
		}
		else
		{
			Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.scoreUpClip);
		}
		while(true){
			
			timer += Time.deltaTime;	
			// The label rises 16 units per second while alpha falls from 1 to 0, and it is
			// destroyed after one second.
			ScoreUp.transform.position = new Vector3(transform.position.x, transform.position.y + timer * speed, 0);
			ScoreColor.a = 1-timer;
			ScoreUpS.SetColor(ScoreColor);
			if(timer >= 1){
				ScoreUpS.SetTran(0);
				ScoreUp.transform.position = new Vector3(transform.position.x, transform.position.y + speed, 0);
				Destroy(ScoreUp);
				yield break;
			}
			yield return null;
		}
	}

}
