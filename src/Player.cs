/*
 * Reacts to triggers: touching a Hole stops GameManager's coroutines, shrinks the player into the
 * hole and then passes -100 to GameManager's DelayLoadScene; reaching End passes 100.
 */
using UnityEngine;
using System.Collections;

public class Player : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.CompareTag ("Hole")) {
			GameManager.Instance.StopAllCoroutines();

			StartCoroutine("ChangeScale", other.transform.position + new Vector3(0f, 0f, -1f));
			Debug.Log("hit the hole");
		} else if(other.name == "End") {
			GameManager.Instance.StartCoroutine("DelayLoadScene", 100);
		}
	}

	IEnumerator ChangeScale(Vector3 pos) {
		float scale = 1f;
		while(scale > 0f) {
			transform.localScale = Vector3.one * scale;
			transform.position = Vector3.Lerp(transform.position, pos, 10f*Time.fixedDeltaTime);
			// Set scale change & delay
			yield return new WaitForSeconds(Time.fixedDeltaTime);
			// At 0.02 per step, the shrink takes about 50 steps.
			scale -= 0.02f;
		}
		GameManager.Instance.StartCoroutine("DelayLoadScene", -100);
	}
}
