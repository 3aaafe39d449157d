/*
 * Counts clicks made while this collider overlaps the Area trigger, flashing a sprite on each hit.
 * After four seconds it stops the bar tween, hides the mask objects and shows a win or lose
 * animation, then asks GameManager to load the next scene with a positive or negative delta.
 */
using UnityEngine;
using System.Collections;

public class MovingBar : MonoBehaviour {

	#region Inspector
	public SpriteRenderer level3Pic;
	public Sprite level3_1;
	public Sprite level3_2;
	public GameObject[] endMaskObjs;
	public GameObject winAnim;
	public GameObject loseAnim;
	#endregion

	private int cnt;
	private bool hitable = true;

	void Start () {
		StartCoroutine ("TimerCount");
		cnt = 0;
	}
	
	void OnTriggerStay(Collider other) {
		if (other.name == "Area") {
			// Click event listener
			if (Input.GetMouseButtonDown (0) && hitable) {
				Debug.Log ("YA");
				StopCoroutine ("ChangeSprite");
				StartCoroutine ("ChangeSprite");
				// hitable stays false until the bar exits Area, so only one hit counts per pass.
				hitable = false;
				cnt ++;
			}
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.name == "Area") {
			hitable = true;
		}
	}

	IEnumerator ChangeSprite() {
		level3Pic.sprite = level3_2;
		yield return new WaitForSeconds(0.1f);
		level3Pic.sprite = level3_1;
	}

	IEnumerator TimerCount() {
		yield return new WaitForSeconds(4f);

		// Stop the moving bar
		GetComponent<TweenPosition>().enabled = false;

		// Hide img
		foreach(GameObject obj in endMaskObjs) {
			obj.SetActive(false);
		}
			
		// Delay restart
		if(cnt >= 3) {
			winAnim.SetActive(true);
			StartCoroutine("DelayReStart", 100);
		} else {
			loseAnim.SetActive(true);
			StartCoroutine("DelayReStart", -100);
		}
	}

	IEnumerator DelayReStart(int delta) {
		yield return new WaitForSeconds(2f);
		GameManager.Instance.StartCoroutine("DelayLoadScene", delta);
	}
}
