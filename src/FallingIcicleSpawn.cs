/*
 * Passes this spawner's attackDistance to the spawned icicle's FallingIcicleAI, so each spawn
 * point sets its own trigger range.
 */
using UnityEngine;

public class FallingIcicleSpawn : OneShotSpawn {

	public float attackDistance = 5f;

	// Use this for initialization
	protected override void OnSpawn () {

		if (currentObject) {
			FallingIcicleAI icicleScript = (FallingIcicleAI) currentObject.GetComponent(typeof(FallingIcicleAI));

			icicleScript.attackDistance = attackDistance;
		}
	}
}
