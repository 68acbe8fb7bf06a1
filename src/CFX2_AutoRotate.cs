using UnityEngine;

// Makes the transform constantly rotate.

public class CFX2_AutoRotate : MonoBehaviour
{
	public Vector3 speed = new Vector3 (0f, 40f, 0f);
	
	void Update ()
	{
		// Degrees per second per axis. The default turns 40° around y each second.
		transform.Rotate (speed * Time.deltaTime);
	}
}
