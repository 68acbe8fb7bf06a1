/*
 * Hands every trigger contact on this collider to the player's controller.
 */
using UnityEngine;

public class KnightSkill2 : MonoBehaviour {


    void OnTriggerEnter(Collider other)
    {
        GameManager.instance.player.GetComponent<PLayerController>().TriggerEnter(other);
    }
}
