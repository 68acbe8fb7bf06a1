/*
 * Caches the Animator attached to this GameObject when Unity calls Start.
 */
using UnityEngine;

public class PlayerEvent : MonoBehaviour {
	public PLayerController controller;
	Animator anim;
	void Start() {
		anim = GetComponent<Animator> ();
	}
}
