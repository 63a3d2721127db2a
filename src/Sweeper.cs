/*
 * Destroys whatever enters its trigger or collides with it. It walks up to the root of the touched
 * object, so the whole hierarchy is removed and not only the collider's object.
 */
using UnityEngine;

public class Sweeper : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        DestroyHierarchy(other.gameObject);
    }
    
    void OnCollisionEnter(Collision collision)
    {
        DestroyHierarchy(collision.collider.gameObject);
    }
    
    void DestroyHierarchy(GameObject gameObject)
    {
        Transform top = gameObject.transform;
        while (top.parent != null)
            top = top.parent;
        
        Destroy(top.gameObject);
    }
}
