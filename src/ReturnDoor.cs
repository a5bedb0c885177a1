/*
 * A second after it starts, the heroine entering this trigger swaps the arrow buttons and holds
 * them for half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ReturnDoor : MonoBehaviour {

	public bool On;
	void Start () {
		StartCoroutine(Starter());	
	}

	public IEnumerator Starter(){
		yield return new WaitForSeconds(1.0f);
		On = true;
		yield break;
	}
	
	void OnTriggerEnter2D(Collider2D col){
		if(On){
		    if(col.name == "Heroine"){
		    	Singleton<Button>.GetInstance.ArrowButtonChange();
		    	Singleton<Button>.GetInstance.HoldingArrowT(0.5f);
		    }
		}
    }
}
