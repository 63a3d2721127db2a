/*
 * Each physics step, steers a balloon toward the player once the player is within attackDistance,
 * passing a direction and a thrust flag to BalloonController.ApplyInputs.
 */
using UnityEngine;

public class AggressiveBalloonAI : MonoBehaviour
{
    public float attackDistance = 5f;

    private BalloonController controller;
    private PlayerController playerController;
    private float sqrAttackDistance;

    private void Awake()
    {
        controller = (BalloonController)GetComponent(typeof(BalloonController));
        playerController = Director.playerController;
        rigidbody.useGravity = false;
        // Squaring the distance once lets FixedUpdate compare sqrMagnitude without a square root.
        sqrAttackDistance = attackDistance * attackDistance;
    }

    private void FixedUpdate()
    {
        Vector3 attackForce = Vector3.zero;
        bool isThrusting = false;
        Vector3 playerVector = transform.position - playerController.transform.position;
        if (playerVector.sqrMagnitude < sqrAttackDistance)
        {
            // Gravity is switched on at attack range and never switched off again here.
            rigidbody.useGravity = true;
            // Above the player the balloon only drifts sideways toward it. At or below the player
            // it thrusts, which BalloonController lifts to at least 10 upward.
            if (playerVector.y > 0f)
            {
                attackForce = new Vector3(-playerVector.x, 0f, -playerVector.z);
                attackForce.Normalize();
            }
            else
            {
                attackForce = -playerVector;
                attackForce.Normalize();
                attackForce.y = 0f;
                isThrusting = true;
            }
        }
        controller.ApplyInputs(attackForce, isThrusting);
    }
}
