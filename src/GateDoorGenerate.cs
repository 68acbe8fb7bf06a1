/*
 * Slides one of two door halves to local x 0, chosen by an index, and can also shift a gate
 * transform sideways by five units in the same direction.
 */
using UnityEngine;

public class GateDoorGenerate : MonoBehaviour {
	public GameObject left;
	public GameObject right;
	
	/// <summary>
	/// i = 1 moves the left half and i = 2 the right; any other value changes nothing.
	/// </summary>
	public void Init(int i)
	{
		if(i == 1)
		{
			Vector3 pos = left.transform.localPosition;
			pos.x = 0;
			left.transform.localPosition = pos;
		}
		else if(i == 2)
		{
			Vector3 pos = right.transform.localPosition;
			pos.x = 0;
			right.transform.localPosition = pos;
		}
	}
	/// <summary>
	/// Shifts are added to the gate's current local position, so calling this twice with i = 1
	/// moves the gate 10 units left in total.
	/// </summary>
	public void Init(int i, Transform gate)
	{
		if(i == 1)
		{
			Vector3 pos = left.transform.localPosition;
			pos.x = 0;
			left.transform.localPosition = pos;
			gate.localPosition += Vector3.left*5;
		}
		else if(i == 2)
		{
			Vector3 pos = right.transform.localPosition;
			pos.x = 0;
			right.transform.localPosition = pos;
			gate.localPosition += Vector3.right*5;
		}
	}
}
