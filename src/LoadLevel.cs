using UnityEngine;

public class LoadLevel : MonoBehaviour {

    public string level;

    void OnMouseDown()
    {
        Debug.Log("Load");
        UnityEngine.SceneManagement.SceneManager.LoadScene(level);
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        Debug.Log("I'm Alive");
	}
}
