/*
 * Builds each scene's objects directly and wires them into the fields of the scene's controlling
 * behaviour. Obj makes a positioned object, optionally parented or inactive; Add puts a component
 * on a new one; Solid gives it a collider, so that clicks and triggers reach it. Objects built
 * inactive, and everything under them, stay out of Find and of frames until something activates
 * them.
 */
using System.Linq;
using UnityEngine;

// The scenes MainMenu and Game, built in code as the engine would load them; missing art is a named Sprite.
public static class Scenes {

	#region Scenes
	/// <summary>
	/// popupStartButton sits under the inactive popup, so Find and clicks miss it until the popup
	/// is activated.
	/// </summary>
	public static void BuildMainMenu () {
		MainCamera();
		MainMenu menu = Add<MainMenu>("MainMenu", 0, 0);
		menu.people = Add<UISprite>("people", 0, 2);
		menu.buttonStart = Solid(Obj("buttonStart", 0, -1));
		menu.popup = Obj("popup", 0, 0, null, false);
		menu.popupStartButton = Solid(Obj("popupStartButton", 0, -3, menu.popup));
	}

	public static void BuildGame () {
		MainCamera();
		GameManager game = Add<GameManager>("GameManager", 0, 0);
		game.TimerBar = Add<UISprite>("TimerBar", 0, 4.5f);
		game.buttonBack = Solid(Obj("buttonBack", -6, 4.5f));
		game.UIPopupScore = Obj("UIPopupScore", 0, 3, null, false);
		game.labelScore = Add<UILabel>("labelScore", 0, 3.5f);

		// Level 1: the player walks right along y = 0 to End; the range puts every hole on that path.
		game.level1Obj = Obj("level1Obj", 0, 0, null, false);
		// The player and level1Obj both start inactive, so both must be activated. The player's x
		// of -6 and End's x of 6 span the path.
		game.player = Solid(Obj("player", -6, 0, game.level1Obj, false)).transform;
		game.player.gameObject.tag = "Player";
		game.player.gameObject.AddComponent<Player>();
		// Three holes, hole1 to hole3, each built inactive at the origin with the Hole tag and a
		// collider.
		game.holes = Enumerable.Range(1, 3).Select(i => Add<DraggedObj>("hole" + i, 0, 0, game.level1Obj, false)).ToArray();
		foreach (DraggedObj hole in game.holes) {
			hole.gameObject.tag = "Hole";
			Solid(hole.gameObject);
		}
		game.rangeTop = Obj("rangeTop", 0, 0.3f, game.level1Obj).transform;
		game.rangeBottom = Obj("rangeBottom", 0, -0.3f, game.level1Obj).transform;
		game.rangeLeft = Obj("rangeLeft", -3, 0, game.level1Obj).transform;
		game.rangeRight = Obj("rangeRight", 3, 0, game.level1Obj).transform;
		Solid(Obj("End", 6, 0, game.level1Obj));

		// Level 2
		game.level2Obj = Obj("level2Obj", 0, 0, null, false);
		// level2Bar hangs off its own inactive root, level2UI, not off level2Obj, so activating
		// level2Obj alone leaves it hidden.
		game.level2Bar = Add<UISprite>("level2Bar", 0, -4, Obj("level2UI", 0, -4, null, false));
		game.level2OtherMan = Add<SpriteRenderer>("level2OtherMan", 3, 0, game.level2Obj);
		game.level2OtherMan.sprite = Art("level2OtherMan");
		game.level2OtherManBad = Art("level2OtherManBad");
		game.level2PlayerAnim = Add<Animator>("level2PlayerAnim", -3, 0, game.level2Obj);
		game.level2OtherManSymb = Obj("level2OtherManSymb", 3, 2, game.level2Obj).transform;
		// proDegree is a separate object at the same point, handed to ConstantClick as its
		// progress bar.
		Add<ConstantClick>("ConstantClick", 0, -3, game.level2Obj).proDegree = Add<UIProgressBar>("proDegree", 0, -3, game.level2Obj);

		// Level 3: the bar runs to and fro along y = -2, through Area at the middle.
		game.level3Obj = Obj("level3Obj", 0, 0, null, false);
		game.UILevel3 = Obj("UILevel3", 0, 4, null, false);
		MovingBar bar = Add<MovingBar>("MovingBar", -4, -2, game.level3Obj);
		// With TweenPosition's default duration of 1, the bar crosses the 8 units in 1 s each way,
		// which is 0.16 units a frame.
		TweenPosition tween = bar.gameObject.AddComponent<TweenPosition>();
		tween.from = new Vector3(-4, -2, 0);
		tween.to = new Vector3(4, -2, 0);
		Solid(bar.gameObject);
		bar.level3_1 = Art("level3_1");
		bar.level3_2 = Art("level3_2");
		bar.level3Pic = Add<SpriteRenderer>("level3Pic", 0, 1, game.level3Obj);
		bar.level3Pic.sprite = bar.level3_1;
		bar.endMaskObjs = new[] { Obj("endMask1", -2, 1, game.level3Obj), Obj("endMask2", 2, 1, game.level3Obj) };
		bar.winAnim = Obj("winAnim", 0, 1, game.level3Obj, false);
		bar.loseAnim = Obj("loseAnim", 0, 1, game.level3Obj, false);
		Solid(Obj("Area", 0, -2, game.level3Obj));

		// Level 4
		game.level4Obj = Obj("level4Obj", 0, 0, null, false);
		game.pics = Enumerable.Range(1, 10).Select(i => Art("pic" + i)).ToArray();
		game.level4Pic = Add<SpriteRenderer>("level4Pic", 0, 0, game.level4Obj);
		game.level4Pic.sprite = game.pics[0];
		game.level4Bg = Obj("level4Bg", 0, 0, game.level4Obj, false);
		game.level4_Win = Obj("level4_Win", 0, 1, game.level4Obj, false);
		game.level4_Lose = Obj("level4_Lose", 0, 1, game.level4Obj, false);

		// This second Camera has no tag, so Camera.main stays the MainCamera; its two corners are
		// active roots.
		GameObject viewport = Obj("UIViewport", 0, 0);
		viewport.AddComponent<Camera>();
		UIViewport view = viewport.AddComponent<UIViewport>();
		view.topLeft = Obj("topLeft", -4, 3).transform;
		view.bottomRight = Obj("bottomRight", 4, -3).transform;
	}
	#endregion

	#region Helpers
	/// <summary>
	/// The position is set in world units and the parent is only linked. An inactive object takes
	/// every child out of activeInHierarchy.
	/// </summary>
	static GameObject Obj (string name, float x, float y, GameObject parent = null, bool active = true) {
		GameObject obj = new GameObject(name);
		obj.transform.position = new Vector3(x, y, 0);
		if (parent != null) obj.transform.parent = parent.transform;
		obj.SetActive(active);
		return obj;
	}

	/// <summary>
	/// AddComponent sends Awake before this returns, so a behaviour's Awake runs before the
	/// builders above fill its fields.
	/// </summary>
	static T Add<T> (string name, float x, float y, GameObject parent = null, bool active = true) where T : Component, new() {
		return Obj(name, x, y, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// The collider is a box the size of localScale, which is 1 by 1 here.
	/// </summary>
	static GameObject Solid (GameObject obj) {
		obj.AddComponent<Collider>();
		return obj;
	}

	static Sprite Art (string name) {
		return new Sprite { name = name };
	}

	/// <summary>
	/// Each scene builds its own camera, since Load drops objects that are not kept; the MainCamera
	/// tag is what Camera.main looks for.
	/// </summary>
	static void MainCamera () {
		GameObject camera = Obj("MainCamera", 0, 0);
		camera.transform.position = new Vector3(0, 0, -10);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
	}
	#endregion
}
