/*
 * Drives one man through wandering, capture and following. He paces around his start point until
 * the heroine's LoveBeam hits him. Her SeeOneMan flag lets only one man be shocked at a time.
 * BeamChecking fills a love gauge: if competing girls are listed he enters BeamBattle, otherwise a
 * full gauge catches him. Any capture runs HeartGo, which flies the gauge image to the leader and
 * then starts ManGo, so he follows at a slot given by CatchedIndex. Mapping and UnMapping, called
 * during stair moves, switch his following between diagonal walking and a fixed y. Losing the beam
 * during a battle sends him off through FadeAway.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Man : MonoBehaviour {

	public enum ManAction
	{
		LeftWalk,
		RightWalk,
		Shocked,
		Catched
	}

	/// <summary>
	/// Centre of the pacing range, taken from the spawn position in Start.
	/// </summary>
	public Vector3 StartingPoint;
	/// <summary>
	/// Slot in the follower line. The slot sits (CatchedIndex+1)*19 units from the leader, so index
	/// 0 is 19 units away and index 2 is 57.
	/// </summary>
	public int CatchedIndex = -1;

	public float HeartSpeed = 100.0f;
	public float ManGoSpeed = 100.0f;
	/// <summary>
	/// Height that ManGo holds while not mapping; set from the leader at ManGo start and by
	/// UnMapping.
	/// </summary>
	public float followYPosi;
	public int manScore = 10;
	public int ComboScore = 1;
	public float MovingRange = 16.0f;
	public float MoveSpeed = 20.0f;
	public GameObject LoveShock;
	private GameObject CatchCollider;
	public GameObject LoveGageImage;
	public float LoveGageFullStat = 2;
	public ManAction ManState;
	[HideInInspector]
	public Animator ManAni;
	/// <summary>
	/// Grows by BeamSpeed per second while shocked; the man is caught once it exceeds
	/// LoveGageFullStat.
	/// </summary>
	public float LoveGageStat;
	/// <summary>
	/// Tug-of-war value starting at 50. At or below 0 the first competing girl wins, and at or
	/// above 100 the heroine wins.
	/// </summary>
	public float BattleStat = 50.0f;

	[HideInInspector]
	public List<GameObject> CompeteGirlList = new List<GameObject>();

	[HideInInspector]
	public bool isMapping;
	[HideInInspector]
	public bool isUpper;
	/// <summary>
	/// Horizontal step sign used while mapping, taken from Gate's dir.
	/// </summary>
	private int LR;
	[HideInInspector]
	public bool isObeyer;

	/// <summary>
	/// Walk direction to restore if the beam is lost before capture.
	/// </summary>
	private ManAction LastState;



	private void Start(){
		CatchCollider = transform.FindChild("GirlCatchCollider").gameObject;
		StartingPoint = transform.position;
		if (Random.value > 0.5f)
			ManState = ManAction.RightWalk;
		else
			ManState = ManAction.LeftWalk;
		Singleton<DataManager>.GetInstance.ManStatSet(gameObject);
		// Started by name so that StopCoroutine("RandomMove") in the trigger can stop it.
		StartCoroutine("RandomMove");
	}

	private void OnTriggerEnter2D(Collider2D col){
		if(col.name=="LoveBeam"){
	        if(ManState != ManAction.Shocked){
	        	// Only takes the beam if the heroine isn't already locked on another man; the flag
	        	// is claimed at once so a second man entering the same frame is refused.
	        	if(!Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().SeeOneMan){
		            Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().SeeOneMan = true;
		            LastState = ManState;
					ManState = ManAction.Shocked;

					// The walking sprite is hidden while the LoveShock object stands in for it.
					GetComponent<SpriteRenderer>().enabled = false;

		            LoveGageImage.SetActive(true);
		            LoveShock.SetActive(true);
		            StopCoroutine("RandomMove");
		            StartCoroutine("BeamChecking");
	        	}
	        }
    	}
    }

	/// <summary>
	/// Paces between StartingPoint.x ± MovingRange after an initial 0–2 s delay. Example: range 16
	/// and speed 20 cover the 32-unit span in 1.6 s. He pauses 0–1.5 s at the left edge and 1 s at
	/// the right.
	/// </summary>
	public IEnumerator RandomMove(){
			if(ManState == ManAction.RightWalk)
			{	
				ManAni.SetBool("RightWalk",true);
				ManAni.SetBool("LeftWalk",false);
			}
			else
			{
				ManAni.SetBool("RightWalk",false);
				ManAni.SetBool("LeftWalk",true);
			}
			yield return new WaitForSeconds(Random.value * 2);
			while(true){
				if(ManState == ManAction.LeftWalk){
					transform.position = transform.position - new Vector3(1,0,0) * MoveSpeed * Time.deltaTime;
					if(transform.position.x <= StartingPoint.x - MovingRange){
						yield return new WaitForSeconds(Random.value * 1.5f);
						ManState = ManAction.RightWalk;

						ManAni.SetBool("RightWalk",true);
						ManAni.SetBool("LeftWalk",false);
					}
				}
				else{
					transform.position = transform.position + new Vector3(1,0,0) * MoveSpeed * Time.deltaTime;
					if(transform.position.x >= StartingPoint.x + MovingRange){
						yield return new WaitForSeconds(1);
						ManState = ManAction.LeftWalk;

						ManAni.SetBool("RightWalk",false);
						ManAni.SetBool("LeftWalk",true);

					}
				}
				yield return null;
			}
	}

	public IEnumerator BeamChecking(){
		Heroine myHeroine = Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>();
		while(true){
			// Undoes the shock if the heroine stops seeing him or is dead, and resumes pacing in
			// LastState.
			if(!Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().SeeOneMan || Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().HeroineState == Heroine.ActionState.Dead){
				Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().SeeOneMan = false;
				LoveGageStat = 0;

				GetComponent<SpriteRenderer>().enabled = true;
				ManState = LastState;

				LoveGageImage.SetActive(false);

				LoveShock.SetActive(false);

				StartCoroutine("RandomMove");
				yield break;
			}
			LoveGageStat += Time.deltaTime * myHeroine.BeamSpeed;
			if(CompeteGirlList.Count > 0){
				// A destroyed entry clears the whole list and skips the battle, so the man falls
				// back to the plain gauge.
				bool Allnull = false;
				print(CompeteGirlList[0]);
				print(CompeteGirlList.Count);
				for(int i = 0;i<CompeteGirlList.Count;i++){
					
					if(!CompeteGirlList[i]){
						CompeteGirlList.Clear();

						Allnull = true;
					}
				}
				if(!Allnull){
					StartCoroutine("BeamBattle");
					yield break;
				}
			}
			if(LoveGageStat / LoveGageFullStat <= 1){
				// The gauge sprite index is floor(ratio*10), which runs from 0 to 10. A ratio of
				// 0.57 loads LoveGage5.
				LoveGageImage.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/UI/LoveBattle/LoveGage/LoveGage"+Mathf.Floor(LoveGageStat / LoveGageFullStat * 10),typeof(Sprite)) as Sprite;
			}
			else{
				// Full gauge: frees the heroine's lock, starts the captured animation and sends
				// the heart to the heroine.
				Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().SeeOneMan = false;

				Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().LeaderBoom(true);

				LoveGageImage.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/UI/LoveBattle/LoveGage"+10,typeof(Sprite)) as Sprite;
				LoveGageImage.GetComponent<Animator>().enabled = true;
			
				GetComponent<SpriteRenderer>().enabled = true;
				LoveShock.SetActive(false);
			
				ManAni.SetBool("Catched",true);
				ManAni.SetBool("LeftWalk",false);
				
				StartCoroutine(HeartGo(Singleton<GameManager>.GetInstance.heroine));
				yield break;
			}
			yield return null;
		}
	}

	public IEnumerator BeamBattle(){
		// Disables the man's catch collider and each girl's box collider, so the battle can't be
		// re-entered by new contacts.
		CatchCollider.SetActive(false);
		Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().HeroineState = Heroine.ActionState.Battle;
		Singleton<Button>.GetInstance.BattleModeOn = true;
		for(int i = 0;i<CompeteGirlList.Count;i++){
				CompeteGirlList[i].GetComponent<BoxCollider2D>().enabled = false;
				CompeteGirlList[i].GetComponent<Girl>().StartBattle(gameObject);
				
			}
		// Waits 0.65 s before showing the Tap prompt, after StartBattle has been called on each
		// girl.
		yield return new WaitForSeconds(0.65f);
		Singleton<GameManager>.GetInstance.Tap.SetActive(true);
		while(true){
			if(!Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().SeeOneMan){
				// The count is read once, and each pass calls Lose on whatever is last in the list
				// at that moment.
				int cnt = CompeteGirlList.Count;
				for(int i = 0;i<cnt;i++){
					CompeteGirlList[CompeteGirlList.Count-1].GetComponent<Girl>().Lose(gameObject);
					

				}
				FadeAway();
				Singleton<GameManager>.GetInstance.Tap.SetActive(false);
				yield break;

			}
			if(BattleStat <= 0){
				Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().LeaderBoom(false);
				
				// Index 0 is the winner. CatchedIndex is bumped before HeartGo so he queues behind
				// her.
				GameObject Winner = CompeteGirlList[0];
				Winner.GetComponent<Girl>().Win(gameObject);

				LoveGageImage.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/UI/LoveBattle/LoveGage"+10,typeof(Sprite)) as Sprite;
				LoveGageImage.GetComponent<Animator>().enabled = true;
			
				GetComponent<SpriteRenderer>().enabled = true;
				LoveShock.SetActive(false);
			
				ManAni.SetBool("Catched",true);
				ManAni.SetBool("LeftWalk",false);


				CatchedIndex ++;
				StartCoroutine(HeartGo(Winner));
				// One pass fewer than the list length, covering every girl but the winner at index
				// 0.
				int cnt = CompeteGirlList.Count-1;
				for(int i = 0;i<cnt;i++){
					CompeteGirlList[CompeteGirlList.Count-1].GetComponent<Girl>().Lose(gameObject);
				}
				Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().Lose();
				Singleton<GameManager>.GetInstance.Tap.SetActive(false);
				yield break;
			}
			else if(BattleStat >= 100){
				Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().LeaderBoom(true);
				int cnt = CompeteGirlList.Count;
				// SwingCount grows by the number of girls beaten. Names containing GirlBrown score
				// 10, GirlBlonde 20, and any other name adds nothing.
				Singleton<DataManager>.GetInstance.SwingCount += cnt;
				for(int i = 0;i<cnt;i++){
					Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.scoreUpClip);
					if(CompeteGirlList[CompeteGirlList.Count-1].name.Contains("GirlBrown")){
						Singleton<GameManager>.GetInstance.GetScoreStart(10,CompeteGirlList[CompeteGirlList.Count-1].transform.position);
					}
					else if(CompeteGirlList[CompeteGirlList.Count-1].name.Contains("GirlBlonde")){
						Singleton<GameManager>.GetInstance.GetScoreStart(20,CompeteGirlList[CompeteGirlList.Count-1].transform.position);
					}
					CompeteGirlList[CompeteGirlList.Count-1].GetComponent<Girl>().Lose(gameObject);
					
				}
				Singleton<Button>.GetInstance.BattleModeOn = false;
				Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().Win();
				LoveGageImage.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/UI/LoveBattle/LoveGage"+10,typeof(Sprite)) as Sprite;
				LoveGageImage.GetComponent<Animator>().enabled = true;
			
				GetComponent<SpriteRenderer>().enabled = true;
				LoveShock.SetActive(false);
			
				ManAni.SetBool("Catched",true);
				ManAni.SetBool("LeftWalk",false);
			
				StartCoroutine(HeartGo(Singleton<GameManager>.GetInstance.heroine));
				Singleton<GameManager>.GetInstance.Tap.SetActive(false);
				yield break;
			}
			else if(Singleton<Button>.GetInstance.OneButtonDown){
				// Each OneButtonDown frame adds the heroine's BattleSpeed.
				BattleStat +=  Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().BattleSpeed;
			}
			// Battle sprite index is floor(BattleStat/100*14). For example, 50 loads
			// LoveBattleGage7.
			LoveGageImage.GetComponent<SpriteRenderer>().sprite = Resources.Load("Sprites/UI/LoveBattle/LoveBattleGage/LoveBattleGage"+Mathf.Floor(BattleStat / 100.0f * 14),typeof(Sprite)) as Sprite;
			yield return null;
		}
	}

	/// <summary>
	/// Moves the gauge image at HeartSpeed toward the point offset (2,-7) from the leader. Arrival
	/// needs both a distance of 2 or less and the animator in "ShockEnd". Only a heroine leader
	/// adds the man, the fever heart, the score and the count.
	/// </summary>
	public IEnumerator HeartGo(GameObject Leader){
		Singleton<SoundManager>.GetInstance.SoundOncePlay(Singleton<SoundManager>.GetInstance.fallInLoveClip);
		GameObject Heroine = Singleton<GameManager>.GetInstance.heroine;
		Singleton<Button>.GetInstance.AllHitButtonUp();
		
		if(Leader == Heroine){
			// Runs alongside ManGo to snap the man into his slot once he gets close.
			StartCoroutine(SpeedAdjuster());
		}	

		while(true){
			float step = HeartSpeed * Time.deltaTime;

			Animator LIA = LoveGageImage.GetComponent<Animator>();

			if((Vector3.Distance(LoveGageImage.transform.position, Leader.transform.position + new Vector3(2,-7,0)) <= 2) && LIA.GetCurrentAnimatorStateInfo(0).IsName("ShockEnd")){
				if(Leader == Heroine){
					Singleton<GameManager>.GetInstance.heroine.GetComponent<Heroine>().AddMan(gameObject);
					Singleton<GameManager>.GetInstance.FeverHeartUp();
					Heroine.GetComponent<Heroine>().GetScoreStart(manScore);

					Singleton<GameManager>.GetInstance.ManCountUp(name);
				}

				StartCoroutine(ManGo(Leader));
				LoveGageImage.SetActive(false);
				yield break;
			}
			else{
				LoveGageImage.transform.position = Vector3.MoveTowards(LoveGageImage.transform.position, Leader.transform.position + new Vector3(2,-7,0), step);
			}

			yield return null;
		}
	}

	/// <summary>
	/// Runs every frame until the leader is destroyed, then destroys this man. The target slot lies
	/// on the side opposite the leader's walk direction.
	/// </summary>
	public IEnumerator ManGo(GameObject Leader){
		followYPosi = Leader.transform.position.y;
		while(true){
			float step = ManGoSpeed * Time.deltaTime;
			if(Leader!=null){
				Vector3 TargetPosi;
				if(Leader.GetComponent<Animator>().GetBool("LeftWalk")){
					TargetPosi = Leader.transform.position + new Vector3(1,0,0) * (CatchedIndex+1) * 19;
				}
				else{
					TargetPosi = Leader.transform.position - new Vector3(1,0,0) * (CatchedIndex+1) * 19;
				}
				// While mapping he copies the stair rate from Gate.GoStair (60 and about 26.7
				// units per second) instead of chasing the slot.
				if(isMapping){
					if(isUpper){
						transform.position += new Vector3(LR,0.44444444f,0) * Time.deltaTime * 60;
					}
					else{
						transform.position += new Vector3(LR,-0.44444444f,0) * Time.deltaTime * 60;
					}
				}
				else{
					// Only x is chased; y stays at followYPosi until UnMapping changes it.
					TargetPosi.y = followYPosi;
					transform.position = Vector3.MoveTowards(transform.position, TargetPosi, step);
				}

				if(Leader.transform.position.x > transform.position.x)
				{	
					ManAni.SetBool("CatchedLeftWalk",false);
					ManAni.SetBool("CatchedRightWalk",true);
				}
			
				else
				{
					ManAni.SetBool("CatchedLeftWalk",true);
					ManAni.SetBool("CatchedRightWalk",false);
				}
			}
			else{
				Destroy(gameObject);
				yield break;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Once he is within 1 unit of his slot he snaps there and drops ManGoSpeed to 70 for the rest
	/// of the follow.
	/// </summary>
	public IEnumerator SpeedAdjuster(){
		GameObject Leader = Singleton<GameManager>.GetInstance.heroine;

		while(true){
			Vector3 TargetPosi;

			if(Leader.GetComponent<Animator>().GetBool("LeftWalk")){
				TargetPosi = Leader.transform.position + new Vector3(1,0,0) * (CatchedIndex+1) * 19;
			}
			else{
				TargetPosi = Leader.transform.position - new Vector3(1,0,0) * (CatchedIndex+1) * 19;
			}
			if(Vector3.Distance(TargetPosi, transform.position) < 1.0f){
				transform.position = TargetPosi;
				ManGoSpeed = 70;
				yield break;
			}
			yield return null;
		}
	}

	public void Mapping(bool IsUpper, int dir){
		LR = dir;
		isMapping = true;
		isUpper = IsUpper;
	}

	/// <summary>
	/// Places him straight into his slot beside the heroine at the new height and ends the diagonal
	/// stair motion.
	/// </summary>
	public void UnMapping(float Yposi){
		followYPosi = Yposi;
		if(Singleton<GameManager>.GetInstance.heroine.GetComponent<Animator>().GetBool("LeftWalk")){
			transform.position = Singleton<GameManager>.GetInstance.heroine.transform.position + new Vector3(1,0,0) * (CatchedIndex+1) * 19; 
		}
		else{
			transform.position = Singleton<GameManager>.GetInstance.heroine.transform.position - new Vector3(1,0,0) * (CatchedIndex+1) * 19; 
		}
		isMapping = false;
	}

	/// <summary>
	/// Moves right and up every frame with no exit, so it runs until stopped from outside.
	/// </summary>
	public IEnumerator MappingGo(bool IsUpper){
		Debug.Log("앙 기무띠");
		while(true){
			transform.position += new Vector3(1,0.44444444f,0) * Time.deltaTime * 60;
			yield return null;
		}
	}

	public void IndexChange(int index){
		CatchedIndex = index;
	}

	public void RemoveMyInfo(){
	}

	/// <summary>
	/// Stops the gauge loop by name, spawns an explosion and spins away from the heroine:
	/// counter-clockwise sign -1 when she is to his left.
	/// </summary>
	public void FadeAway(){
		StopCoroutine("BeamChecking");

		if(LoveGageImage.activeSelf){
			LoveGageImage.SetActive(false);
		}

		Instantiate(Resources.Load("Prefab/ExplosionAni") as GameObject,transform.position,transform.rotation);
		if(Singleton<GameManager>.GetInstance.heroine.transform.position.x < transform.position.x){

			StartCoroutine(FadeAwayMotion(-1));
		}
		else{
			StartCoroutine(FadeAwayMotion(1));
		}
	}

	/// <summary>
	/// Rises 150 units per second and turns 720 degrees per second, and never ends on its own.
	/// </summary>
	public IEnumerator FadeAwayMotion(int IsLeft){
		while(true){
			transform.position += new Vector3(0,1,0) * Time.deltaTime * 150.0f;
			transform.Rotate(new Vector3(0,0,360) * IsLeft * Time.deltaTime * 2.0f);
			yield return null;
		}
	}

	public void GoEnding(){
		Singleton<GameManager>.GetInstance.loadScene("EndingScene");
	}
}
