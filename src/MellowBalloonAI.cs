using UnityEngine;

/// <summary>
/// Drifts without thrust: on each axis the input is amplitude times the sine of time times frequency.
/// </summary>
public class MellowBalloonAI : MonoBehaviour
{
    public Vector3 oscillationFrequency;
    public Vector3 oscillationAmplitude;

    private BalloonController controller;

    private void Awake()
    {
        controller = (BalloonController)GetComponent(typeof(BalloonController));
    }

    private void FixedUpdate()
    {
        float time = Time.fixedTime;
        Vector3 drift = new Vector3(oscillationAmplitude.x * Mathf.Sin(time * oscillationFrequency.x),
                                    oscillationAmplitude.y * Mathf.Sin(time * oscillationFrequency.y),
                                    oscillationAmplitude.z * Mathf.Sin(time * oscillationFrequency.z));
        controller.ApplyInputs(drift, false);
    }
}
