using UnityEngine;

/// <summary>
/// Spawns one copy of the template at this object's place and rotation when the level starts.
/// </summary>
public class OneShotSpawn : MonoBehaviour
{
    public GameObject template;

    protected GameObject currentObject;

    private void Start()
    {
        if (template)
        {
            currentObject = (GameObject)Instantiate(template, transform.position, transform.rotation);
        }
        OnSpawn();
    }

    protected virtual void OnSpawn()
    {
    }
}
