/*
 * Spawns a copy of spawnTemplate at this position every spawnFrequency seconds, giving each copy a
 * random oscillation and material. Any balloon that enters this object's trigger is destroyed.
 */
using UnityEngine;

public class BalloonGenerator : MonoBehaviour
{
    public Material[] balloonMaterials;
    public GameObject spawnTemplate;
    public float spawnFrequency = 1f;

    private float spawnTimer;

    private void Update()
    {
        // spawnTimer starts at 0, so the first spawn happens on the first frame.
        spawnTimer -= Time.deltaTime;
        if (spawnTimer <= 0f)
        {
            spawnTimer = spawnFrequency;
            if (spawnTemplate)
            {
                GameObject delayedBalloon = (GameObject)Instantiate(spawnTemplate, transform.position, Quaternion.identity);
                MellowBalloonAI mbScript = (MellowBalloonAI)delayedBalloon.GetComponent(typeof(MellowBalloonAI));
                if (mbScript)
                {
                    // Frequency and amplitude are random points within radius 2 and 20, with z
                    // halved, so each balloon sways differently and less along z.
                    mbScript.oscillationFrequency = UnityEngine.Random.insideUnitSphere * 2f;
                    mbScript.oscillationAmplitude = UnityEngine.Random.insideUnitSphere * 20f;
                    mbScript.oscillationFrequency.z /= 2;
                    mbScript.oscillationAmplitude.z /= 2;
                }
                if ((balloonMaterials != null) && (balloonMaterials.Length > 0))
                {
                    // Range with int arguments excludes the upper bound, so every material index
                    // can be picked.
                    int index = UnityEngine.Random.Range(0, balloonMaterials.Length);
                    Renderer renderer = (Renderer)delayedBalloon.GetComponent(typeof(Renderer));
                    renderer.material = balloonMaterials[index];
                }
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        Component balloonController = collider.GetComponent(typeof(BalloonController));
        if (balloonController)
        {
            Destroy(collider.gameObject);
        }
    }
}
