/*
 * At Start, sets order as the sorting layer ID of render and of the renderer of each direct
 * child's particle system.
 */
using UnityEngine;

public class ChangeRenderOrder : MonoBehaviour {
	public Renderer render;
	public int order;

	void Start () {
		render.sortingLayerID = order;
		for( int i = 0 ; i < transform.childCount ; i++ ){
			if( transform.GetChild(i).particleSystem != null ){
				transform.GetChild(i).particleSystem.renderer.sortingLayerID = order;
			}
		}
	}
}
