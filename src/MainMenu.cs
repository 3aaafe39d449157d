/*
 * Sets up the main menu: creates a persistent RecordData holder if none exists yet, wires the
 * start button to show a popup whose own button loads the Game scene, and starts cycling the
 * people sprite.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour {

	#region Inspector

	public GameObject buttonStart;

	public UISprite people;

	public GameObject popup;
	public GameObject popupStartButton;
	#endregion

	void Start () {
		if (RecordData.Instance == null) {
			GameObject data = new GameObject("_Data");
			data.AddComponent<RecordData>().score = 0;
			DontDestroyOnLoad(data);
		}

		UIEventListener.Get (buttonStart).onClick = (GameObject go) => {
			Debug.Log("Start");
			popup.SetActive(true);
		};

		UIEventListener.Get (popupStartButton).onClick = (GameObject go) => {
			Application.LoadLevel("Game");
		};

		StartCoroutine("PeopleChange");
	}

	#region Coroutine functions
	public IEnumerator PeopleChange () {
		int cnt = 0;
		while (true) {
			// cnt goes 0 then 1 then 2, and the modulo wraps it back, so the name alternates
			// CHHH_1, CHHH_2, CHHH_1 every 0.3 seconds.
			cnt %= 2;
			people.spriteName = "CHHH_" + (++cnt);
			yield return new WaitForSeconds(0.3f);
		}
	}
	#endregion
}
