/*
 * Turns activatedObject and its children on while a collider tagged Player is inside this trigger,
 * and off again when it leaves.
 */
using UnityEngine;

public class Activator : MonoBehaviour
{
    public GameObject activatedObject;

    private void OnTriggerEnter(Collider collider)
    {
        if ((collider.tag == "Player") && (activatedObject != null))
        {
            activatedObject.SetActiveRecursively(true);
        }
    }

    private void OnTriggerExit(Collider collider)
    {
        if ((collider.tag == "Player") && (activatedObject != null))
        {
            activatedObject.SetActiveRecursively(false);
        }
    }
}
