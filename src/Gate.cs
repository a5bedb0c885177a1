/*
 * Lets the heroine choose a floor change at a stair door and then animates it. When she enters the
 * trigger, Select runs once per frame. It shows the floor-number sprites for each side that has an
 * output door, and it waits for either the arrow that leaves the door or a hit button. A hit
 * button starts GoStair or, going down from floor 4, Go3Floor. Either one moves her while the fade
 * rises over about one second, then calls MapChange with the destination door position. GoStair
 * sets GoingUpper, so followers tagged "Man" that reach this trigger during the walk are switched
 * into Mapping and travel with her.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gate : MonoBehaviour {

	public GameObject Heroine;
	public Vector3 upperOutputPosi;
	public Vector3 lowerOutputPosi;
	public GameObject upperOutputDoor;
	public GameObject lowerOutputDoor;
	/// <summary>
	/// Sets the walk direction (GoX is +1 when true, -1 otherwise) and which arrow cancels the
	/// choice (Left when true, Right otherwise).
	/// </summary>
	public bool isRight = true;
	/// <summary>
	/// True only while GoStair runs; the Man branch of OnTriggerEnter2D ignores followers at any
	/// other time.
	/// </summary>
	private bool GoingUpper = false;
	/// <summary>
	/// Last direction chosen, handed to each follower's Mapping so it climbs or descends like the
	/// heroine.
	/// </summary>
	private bool IsUpper = true;
	// Use this for initialization
	void Start () {	
		GoingUpper = false;
		
	}
	void OnTriggerEnter2D(Collider2D col){
		 if(col.name == "Heroine"){
    		Heroine = col.gameObject;
    		StartCoroutine(Select());
    	}
    	else if(col.tag == "Man" && Singleton<GameManager>.GetInstance.floor != 4 && GoingUpper){
			int dir = -1;
			if(isRight){
				// Only a follower still on the entry side is mapped. Example for a right gate:
				// gate x 100, man x 80 gives 20 > 0, so dir becomes 1.
				if(transform.position.x - col.transform.position.x > 0){
					dir = 1;
					col.GetComponent<Man>().Mapping(IsUpper,dir);
				}
			}
			else{
				// For a left gate the man must be to the right of the gate, and he keeps dir -1.
				if(transform.position.x - col.transform.position.x < 0){
					col.GetComponent<Man>().Mapping(IsUpper,dir);
				}
			}
			
		}
    }

    public IEnumerator Select(){
    	Heroine HeroineS = Heroine.GetComponent<Heroine>();
    	Singleton<Button>.GetInstance.AllHitButtonUp();
    	Heroine.GetComponent<Heroine>().StopFrame();
		Heroine.GetComponent<Heroine>().onTheMoon = true;
		if(lowerOutputDoor != null){
			Singleton<GameManager>.GetInstance.LowerFloorText.enabled = true;
			// The sprite is named after the neighbouring floor number, so on floor 3 the lower one
			// loads "Sprites/UI/Button/2f".
			Singleton<GameManager>.GetInstance.LowerFloorText.sprite = Resources.Load("Sprites/UI/Button/"+(Singleton<GameManager>.GetInstance.floor-1)+"f",typeof(Sprite)) as Sprite;
		}
		if(upperOutputDoor != null){
			Singleton<GameManager>.GetInstance.UpperFloorText.enabled = true;
			Singleton<GameManager>.GetInstance.UpperFloorText.sprite = Resources.Load("Sprites/UI/Button/"+(Singleton<GameManager>.GetInstance.floor+1)+"f",typeof(Sprite)) as Sprite;
		}
		while(true){
			// The arrow cancel is ignored while the heroine's Confusing object is active.
			if(!HeroineS.Confusing.activeSelf){
				if(isRight && Singleton<Button>.GetInstance.LeftButtonDown){
					Heroine.GetComponent<Heroine>().onTheMoon = false;
					Heroine.GetComponent<Heroine>().StartFrame();
					Singleton<GameManager>.GetInstance.UpperFloorText.enabled = false;
					Singleton<GameManager>.GetInstance.LowerFloorText.enabled = false;
					yield break;
				}
				else if(!isRight && Singleton<Button>.GetInstance.RightButtonDown){
					Heroine.GetComponent<Heroine>().onTheMoon = false;
					Heroine.GetComponent<Heroine>().StartFrame();
					Singleton<GameManager>.GetInstance.UpperFloorText.enabled = false;
					Singleton<GameManager>.GetInstance.LowerFloorText.enabled = false;
					yield break;
				}
			}	
			// Ends the wait without restarting her frame or hiding the floor sprites.
			if(Singleton<GameManager>.GetInstance.itsOver){
				yield break;
			}
			// A choice counts only if its sprite is enabled, and that happens only when the
			// matching output door exists.
			if(Singleton<Button>.GetInstance.UpperHitButtonDown && Singleton<GameManager>.GetInstance.UpperFloorText.enabled){
				StartCoroutine(GoStair(true));
				yield break;
			}
			else if(Singleton<Button>.GetInstance.LowerHitButtonDown && Singleton<GameManager>.GetInstance.LowerFloorText.enabled){
				if(Singleton<GameManager>.GetInstance.floor==4){
					StartCoroutine(Go3Floor());
				}
				else{
					StartCoroutine(GoStair(false));
				}
				yield break;
			}
			yield return null;
		}
    }

	/// <summary>
	/// At 60 units per second horizontally and about 26.7 vertically, the heroine walks about 60 by
	/// 26.7 units before the switch.
	/// </summary>
	public IEnumerator GoStair(bool isUpper){
		GoingUpper = true;
		// Locks the arrows and clears the hit buttons, so Select-style input can't fire again
		// during the walk.
		Singleton<Button>.GetInstance.HoldArrowButton = true;
		Singleton<Button>.GetInstance.AllHitButtonUp();
		Singleton<GameManager>.GetInstance.onTheStair = true;
		int GoX;
		if(isRight){
			GoX = 1;
		}
		else{
			GoX = -1;
		}
		Singleton<GameManager>.GetInstance.LowerFloorText.enabled = false;
		Singleton<GameManager>.GetInstance.UpperFloorText.enabled = false;
		// Set before the loop so that followers arriving mid-walk receive the chosen direction.
		IsUpper = isUpper;

		Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().Mapping = true;

		float Tdegree = 0;


		while(true){
			
			// Tdegree counts seconds and also serves as the fade alpha. After about one second
			// (about 60 frames at 60 fps) it reaches 1 and the map changes.
			Tdegree += Time.deltaTime;

			if(isUpper){
				Heroine.transform.position += new Vector3(GoX,0.44444444f,0) * Time.deltaTime * 60;
			}
			else{
				Heroine.transform.position += new Vector3(GoX,-0.44444444f,0) * Time.deltaTime * 60;
			}
			Singleton<GameManager>.GetInstance.Fade.color = new Color(1,1,1,Tdegree);	
			if(Tdegree >= 1)
			{

				if(isUpper){
					if(isRight){

						// The arrival point is 30 units from the output door, to its left for a
						// right gate and to its right for a left gate.
						Singleton<GameManager>.GetInstance.MapChange(isUpper, isRight, upperOutputDoor.transform.position - new Vector3(30,0,0));
					}
					else{
						Singleton<GameManager>.GetInstance.MapChange(isUpper, isRight, upperOutputDoor.transform.position + new Vector3(30,0,0));
					}

				}
				else{
					if(isRight){
						Singleton<GameManager>.GetInstance.MapChange(isUpper, isRight, lowerOutputDoor.transform.position - new Vector3(30,0,0));
					}
					else{
						Singleton<GameManager>.GetInstance.MapChange(isUpper, isRight, lowerOutputDoor.transform.position + new Vector3(30,0,0));
					}
				}
				// Cleared only after MapChange, so followers entering in the last frame are still
				// mapped.
				GoingUpper = false;
				yield break;

			}
			yield return null;
		}
	}

	/// <summary>
	/// Walks level rather than diagonally and leaves GoingUpper false, so followers are not mapped
	/// by this gate's trigger.
	/// </summary>
	public IEnumerator Go3Floor(){
		Singleton<GameManager>.GetInstance.onTheStair = true;

		Singleton<Button>.GetInstance.HoldArrowButton = true;
		int GoX;
		if(isRight){
			GoX = 1;
		}
		else{
			GoX = -1;
		}
		Singleton<GameManager>.GetInstance.LowerFloorText.enabled = false;
		Singleton<GameManager>.GetInstance.UpperFloorText.enabled = false;
		IsUpper = false;

		Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().Mapping = true;
		float Tdegree = 0;


		while(true){
			Tdegree += Time.deltaTime;

			Heroine.transform.position += new Vector3(GoX,0,0) * Time.deltaTime * 60;

			Singleton<GameManager>.GetInstance.Fade.color = new Color(1,1,1,Tdegree);
			if(Tdegree >= 1)
			{

				if(isRight){
					Singleton<GameManager>.GetInstance.MapChange(IsUpper, isRight, lowerOutputDoor.transform.position  - new Vector3(30,0,0));
				}
				else{
					Singleton<GameManager>.GetInstance.MapChange(IsUpper, isRight, lowerOutputDoor.transform.position + new Vector3(30,0,0));
				}
				yield break;

			}
			yield return null;
		}
	}


}
