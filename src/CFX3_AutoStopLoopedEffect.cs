using UnityEngine;

// Automatically stops the particle system after some time, and lets the remaining part finish.
// Useful for effects that need to be stopped after some time, not abruptly, but without changing their complex logic.

[RequireComponent(typeof(ParticleSystem))]
public class CFX3_AutoStopLoopedEffect : MonoBehaviour {
	public float effectDuration = 2.5f;
	private float cpt = 0;

	void OnEnable () {
		// The countdown restarts on every enable, so a reused object runs the full duration again.
		cpt = effectDuration;
	}

	void Update () {
		if (cpt > 0) {
			cpt -= Time.deltaTime;
			if (cpt <= 0) {
				// Stops emission in child systems too, while live particles finish.
				particleSystem.Stop (true);
				CFX3_Demo_Translate ctt = gameObject.GetComponent<CFX3_Demo_Translate> ();
				if (ctt != null) {
					ctt.enabled = false;
				}
			}
		}
	}
}
