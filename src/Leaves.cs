/*
 * A falling leaf picks a random colour and spin direction at start. It then drops and spins each
 * frame until it passes below y = -150, when it is destroyed.
 */
using UnityEngine;

public class Leaves : MonoBehaviour 
{
	public Sprite RedLeaf;
	public Sprite OrangeLeaf;
	public Sprite GreenLeaf;
	public Sprite BasicLeaf;
	public float fallSpeed = 20f;
	public float rotSpeed = 1f;
	int IsLeft = 1;

	// Use this for initialization
	void Start () {
		// The integer Range excludes its upper bound, so i is 1 to 8: red for 1 to 3, orange for 4
		// to 6, green for 7 and the basic leaf for 8.
		int i = Random.Range (1, 9);
		// Gives 1 or 2, and 2 becomes -1 to reverse the spin.
		IsLeft = Random.Range (1, 3);

		if (IsLeft == 2) 
		{
			IsLeft = -1;
		}

		if (i < 4) 
		{
			GetComponent<SpriteRenderer> ().sprite = RedLeaf;
		} 
		else if (i < 7) 
		{
			GetComponent<SpriteRenderer> ().sprite = OrangeLeaf;
		} 
		else if (i == 7) 
		{
			GetComponent<SpriteRenderer> ().sprite = GreenLeaf;
		} 
		else if (i == 8) 
		{
			GetComponent<SpriteRenderer> ().sprite = BasicLeaf;
		}

	}
	
	// Update is called once per frame
	void Update ()
	{
		transform.position -= new Vector3(0, fallSpeed * Time.deltaTime, 0);
		transform.Rotate (new Vector3 (0, 0, 360) * rotSpeed * Time.deltaTime * IsLeft);

		if (transform.position.y < -150) 
		{
			Destroy (gameObject);
		}
	}
}
