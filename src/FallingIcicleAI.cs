/*
 * Keeps an icicle hanging with gravity off until the player comes within attackDistance
 * horizontally. It then shakes for one second and turns gravity on so it falls, playing the fall
 * sound. Hitting an object on layer 10 or 12 plays the break sound, scatters 20 short-lived shards
 * and destroys the icicle.
 */
using UnityEngine;

public class FallingIcicleAI : MonoBehaviour {

	PlayerController playerController;

	bool isShaking;
	bool isFalling;

	Vector3 originalPosition;
	float shakeTimer = 1f;

	public GameObject shardPrefab;

	public AudioClip breakSound;
	public AudioClip fallSound;

	public float attackDistance = 5f;

	public float breakSoundVolume = 1f;
	public float fallSoundVolume = 1f;

	// Use this for initialization
	void Start () {

		playerController = Director.playerController;

		rigidbody.useGravity = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isShaking) {
			Vector3 diff = transform.position - playerController.transform.position;
			
			// Zeroing y makes the trigger a horizontal circle, so height is ignored; with
			// attackDistance 5 it fires once the squared distance drops under 25.
			diff.y = 0;
			
			if (diff.sqrMagnitude < attackDistance*attackDistance) {
				isShaking = true;
				originalPosition = transform.position;
			}
		}
		else if (!isFalling) {

			shakeTimer -= Time.deltaTime;

			if (shakeTimer <= 0) {
				// Clears the last shake offset so the fall starts from the hanging spot.
				transform.position = originalPosition;

				rigidbody.useGravity = true;
				isFalling = true;

				AudioSource.PlayClipAtPoint(fallSound, transform.position, fallSoundVolume);
			}
			else {
				// Sideways jitter of at most 0.05 units around the saved position.
				transform.position = originalPosition + new Vector3(Mathf.Sin(shakeTimer*50)*0.05f, 0);
			}

		}
	}

	void OnCollisionEnter(Collision collision) {

		if (collision.gameObject.layer == 10 || collision.gameObject.layer == 12){

			AudioSource.PlayClipAtPoint(breakSound, transform.position, breakSoundVolume);

			for (int i = 0; i < 20; i++) {
				GameObject gameObject = (GameObject) Instantiate(shardPrefab, transform.position + new Vector3(0, -Random.value*1.5f), Random.rotation);
				
				gameObject.rigidbody.AddForce(Random.insideUnitSphere*20);
				
				Destroy(gameObject, 3);
			}

			Destroy(gameObject);
		}
	}
}
