/*
 * Pushes any rigidbody that enters, touches or stays in its volume by force scaled by frame time,
 * on entry and on every stay callback. Each frame it also sets a child audio source's pitch to a
 * random value between 0.5 and 1.5.
 */
using UnityEngine;

public class Wind : MonoBehaviour {
	public Vector3 force;
	private AudioSource audioSource;
	private GameObject audioObj;

	void Start() {
		// Searches this object and its children; if none is found, Update leaves the pitch
		// untouched.
		audioSource = (AudioSource)this.GetComponentInChildren (typeof(AudioSource));
	}

	void OnTriggerEnter(Collider collider){
		
		if (collider.rigidbody != null) {
			collider.rigidbody.AddForce (force * Time.deltaTime);
		}
	}

	void OnCollisionEnter(Collision collision){
		
		if(collision.gameObject.rigidbody != null){
			collision.gameObject.rigidbody.AddForce (force * Time.deltaTime);
		}
	}

	void OnCollisionStay(Collision collision){
		
		if(collision.gameObject.rigidbody != null){
			collision.gameObject.rigidbody.AddForce (force * Time.deltaTime);
		}
	}

	void OnTriggerStay(Collider collider){
		
		if (collider.rigidbody != null) {
			collider.rigidbody.AddForce (force * Time.deltaTime);
		}
	}

	void Update() {
		if(audioSource != null) {
			audioSource.pitch = 0.5f + Random.value;
		}
	}
}
