/*
 * Raises the camera and lowers adjuster by half of admobHeight, and sets orthographic size to half
 * of Gheight plus admobHeight, e.g. 320 and 50 give 185.
 */
using UnityEngine;

public class CameraAdjuster : MonoBehaviour {

    public GameObject adjuster;

    // Use this for initialization
    void Start () {
	    if(adjuster)
        {
            adjuster.transform.position -= new Vector3(0, Singleton<DataManager>.GetInstance.admobHeight / 2, 0);
        }
        transform.position += new Vector3(0, Singleton<DataManager>.GetInstance.admobHeight / 2, 0);
        GetComponent<Camera>().orthographicSize = (Singleton<DataManager>.GetInstance.Gheight + Singleton<DataManager>.GetInstance.admobHeight) / 2;
    }
	
	// Update is called once per frame
	void Update () {
	    
	}
}
