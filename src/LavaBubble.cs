/*
 * Keeps lava idle until a random roll starts a bubble, then stretches it tall and thin while
 * sinking it, and resets.
 */
using UnityEngine;

public class LavaBubble : MonoBehaviour {

	public bool isBubbling;
	public float bubbleTimer;
	public Vector3 originalPos;

	public float speed = 1f;

	// Use this for initialization
	void Start () {
		originalPos = transform.position;

		// speed lies between 0.25 and 0.5.
		speed = (Random.value*0.5f+0.5f)*0.5f;
	}
	
	// Update is called once per frame
	void Update () {
		if (!isBubbling) {
			bubbleTimer += Time.deltaTime;
			
			// The chance each frame grows with waiting time, so a bubble gets likelier the longer
			// it idles.
			float chanceOfBubbling = speed*bubbleTimer*0.1f;
			
			if (Random.value < chanceOfBubbling) {
				bubbleTimer = 0;
				isBubbling = true;
			}
		}
		else {
			bubbleTimer += Time.deltaTime;
			
			float progress = speed*bubbleTimer;
			
			if (progress >= 1) {
				bubbleTimer = 0;
				isBubbling = false;
			}
			
			transform.localScale = new Vector3(progress*0.1f, progress*100, progress*0.1f);
			// At progress 0.5 the scale is (0.05, 50, 0.05) and it sits 0.25 below its start.
			transform.position = new Vector3(originalPos.x, originalPos.y-progress*progress, originalPos.z);
		}
	}
}
