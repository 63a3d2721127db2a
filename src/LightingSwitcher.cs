/*
 * Moves colliders from layer 8 to 16 while they are inside this trigger and back on exit, and
 * shows the enclosure's inside material while a Player-tagged collider is within.
 */
using UnityEngine;

public class LightingSwitcher : MonoBehaviour
{
    public Renderer enclosure;
    public Material enclosureOutsideMaterial;
    public Material enclosureInsideMaterial;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 8)
        {
            other.gameObject.layer = 16;
        }

        if (other.gameObject.tag == "Player" && enclosure != null)
        {
            enclosure.material = enclosureInsideMaterial;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        // Any collider leaving on layer 16 becomes layer 8, even one that was already on 16 when
        // it entered.
        if (other.gameObject.layer == 16)
        {
            other.gameObject.layer = 8;
        }

        if (other.gameObject.tag == "Player" && enclosure != null)
        {
            enclosure.material = enclosureOutsideMaterial;
        }
    }
}
