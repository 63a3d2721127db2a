using UnityEngine;

/// <summary>
/// Keeps the shadow under the followed object, at the shadow's own height.
/// </summary>
public class ShadowFollow : MonoBehaviour
{
    public Transform followedObject;

    private void Update()
    {
        if (followedObject)
        {
            transform.position = new Vector3(followedObject.position.x, transform.position.y, followedObject.position.z);
        }
    }
}
