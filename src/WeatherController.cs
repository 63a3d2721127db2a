/*
 * Stops weather particles while the player is inside this trigger and restarts them on exit. Start
 * finds the object tagged Weather and turns emission on. If no such object exists, the trigger
 * handlers do nothing. Colliders not tagged Player are ignored.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour
{
    private ParticleEmitter emitter;
    
    void Start()
    {
        GameObject weather = GameObject.FindWithTag("Weather");
        if (weather != null)
        {
            emitter = weather.particleEmitter;
            emitter.emit = true;
        }
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (emitter != null)
        {
            if (other.gameObject.tag != "Player") return;
            emitter.emit = false;
        }
    }
    
    void OnTriggerExit(Collider other)
    {
        if (emitter != null)
        {
            if (other.gameObject.tag != "Player") return;
            emitter.emit = true;
        }
    }
}
