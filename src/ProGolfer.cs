using UnityEngine;

public class ProGolfer : MonoBehaviour 
{
	Animator myAni;

	public float speed = -1.5f;

	// Use this for initialization
	void Start () 
	{
		myAni = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.Rotate (new Vector3 (0, 0, 360) * Time.deltaTime * speed);

	}
}
