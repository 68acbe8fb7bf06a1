/*
 * Hands this object's particle system to GameManager when the object starts.
 */
using UnityEngine;

public class AddEffect : MonoBehaviour {


    void Start()
    {
        GameManager.instance.AddEffect(particleSystem);
    }
}
