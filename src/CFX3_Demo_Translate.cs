using UnityEngine;

// Used in the CFX3 demo scenes to move the particles.

public class CFX3_Demo_Translate : MonoBehaviour {
	public bool gravity;

	public float speed = 30f;

	public	Vector3 rotation = Vector3.forward;
	public	Vector3 axis = Vector3.forward;
	private Vector3 dir;

	// Use this for initialization
	void Start () {
		dir = new Vector3 (Random.Range (0f, 360f), Random.Range (0f, 360f), Random.Range (0f, 360f));
		// Axes whose rotation component is 0 get no random angle. The default keeps only a random
		// z spin.
		dir.Scale (rotation);
		transform.localEulerAngles = dir;
	}

	// Update is called once per frame
	void Update () {
		// Moves along the local axis, so the path follows the random start rotation.
		transform.Translate (axis * speed * Time.deltaTime, Space.Self);
	}
}
