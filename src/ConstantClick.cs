/*
 * Drives a tap-to-fill progress bar: each frame drains it by 0.01, each left click adds 0.2, and
 * reaching full ends the loop.
 */
using UnityEngine;
using System.Collections;

public class ConstantClick : MonoBehaviour {

    public UIProgressBar proDegree;

	// Use this for initialization
	void Start () {
        StartCoroutine("ClickDetect");
	}

    IEnumerator ClickDetect()
    {
        while (true)
        {
            // Drains once per frame, because the loop yields null at the bottom.
            proDegree.value -= 0.01f;
            if (Input.GetMouseButtonDown(0))
            {
                proDegree.value += 0.2f;
                if (proDegree.value >= 1f)
                {
                    proDegree.value += 1f;
                    break;
                }
            }
            yield return null;
        }
    }
}
