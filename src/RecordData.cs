/*
 * Keeps the score and last level; the first Awake claims Instance.
 */
using UnityEngine;

public class RecordData : MonoBehaviour {

	public static RecordData Instance { get; private set; }

	public int score;
	public int pastLevel;

	void Awake () {
		if (Instance == null) Instance = this;
	}
}
