/*
 * At start, replaces its renderer's material with the themed material at materialIndex. Layers 12,
 * 13, 14 and 16 use the indoor set; every other layer uses the outdoor set.
 */
using UnityEngine;

public class ThemedObject : MonoBehaviour
{
    public int materialIndex = 0;

    void Start()
    {
        Material[] materialArray;
        if (gameObject.layer == 12 ||
            gameObject.layer == 13 ||
            gameObject.layer == 14 ||
            gameObject.layer == 16)
        {
            materialArray = Theme.currentIndoorMaterials;
        }
        else
        {
            materialArray = Theme.currentOutdoorMaterials;
        }
        // A missing array, an index past its end or an empty slot leaves the existing material in
        // place.
        if (materialArray != null && materialArray.Length > materialIndex
            && materialArray[materialIndex] != null)
        {
            renderer.material = materialArray[materialIndex];
        }
    }
}
