/*
 * Turns lines of text into mouse input and frames for the stub engine. Main starts the game
 * through Begin, then passes each line of standard input to Command until input ends. Command
 * resolves a named active object, maps it to screen points through Camera.main and advances
 * Engine.Frame; look prints Look's line for each active object.
 */
using System;
using System.Globalization;
using UnityEngine;

// The start: does the engine's part. Registers the scenes, loads MainMenu and takes typed commands for the mouse.
public static class Program {

	public static void Main () {
		Begin();
		string line;
		while ((line = Console.ReadLine()) != null) Command(line);
	}

	/// <summary>
	/// LoadLevel only records the name, so the first Frame builds MainMenu at its end and the
	/// second sends Start to the new behaviours. The builders must be registered first, because
	/// Load calls scenes[name] directly.
	/// </summary>
	public static void Begin () {
		Engine.scenes["MainMenu"] = Scenes.BuildMainMenu;
		Engine.scenes["Game"] = Scenes.BuildGame;
		Application.LoadLevel("MainMenu");
		Engine.Frame();
		Engine.Frame();
	}

	#region Commands
	public static void Command (string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		// For every command but wait, a second word names the target, and Find sees only active
		// objects, so a hidden button gives the error below.
		bool named = words.Length > 1 && words[0] != "wait";
		GameObject target = named ? GameObject.Find(words[1]) : null;
		if (named && target == null) {
			Console.WriteLine("error: no active object " + words[1]);
			return;
		}
		try {
			// The key joins the word with the word count: "click" is click1 and "click
			// buttonStart" is click2, so any other count falls to default.
			switch (words[0] + words.Length) {
			case "wait2":
				// For example, wait 0.3 gives 0.3 / 0.02 = 15 frames and wait 0.04 gives 2;
				// anything under 0.01, or negative, gives none.
				for (int i = (int)Math.Round(Number(words[1]) / Time.fixedDeltaTime); i > 0; i--) Engine.Frame();
				break;
			case "click2":
				// Press and release fall in the same frame here; click1 clicks wherever the mouse
				// was left.
				Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
				Engine.Frame(true, true);
				break;
			case "click1":
				Engine.Frame(true, true);
				break;
			case "drag4":
				// Seven frames: press at the object, five steps of 20% each toward the end point,
				// then release there.
				Vector3 end = Camera.main.WorldToScreenPoint(new Vector3(Number(words[2]), Number(words[3]), 0));
				Vector3 start = Camera.main.WorldToScreenPoint(target.transform.position);
				Input.mousePosition = start;
				Engine.Frame(true);
				for (int i = 1; i <= 5; i++) {
					Input.mousePosition = Vector3.Lerp(start, end, i / 5f);
					Engine.Frame();
				}
				Engine.Frame(false, true);
				break;
			case "look1":
				foreach (GameObject obj in Engine.Active) Console.WriteLine(Look(obj));
				break;
			default:
				Console.WriteLine("error: unknown command " + line);
				break;
			}
		} catch (FormatException) {
			Console.WriteLine("error: not a number in " + line);
		}
	}

	static float Number (string word) {
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	static string Look (GameObject obj) {
		Vector3 p = obj.transform.position;
		string line = Format("{0} ({1:0.##}, {2:0.##})", obj.name, p.x, p.y);
		if (obj.transform.localScale.x != 1f) line += Format(" scale={0:0.##}", obj.transform.localScale.x);
		foreach (Component c in obj.components) {
			// A sprite with no spriteName is shown by its fill instead.
			if (c is UISprite sprite) line += sprite.spriteName != null ? " sprite=" + sprite.spriteName : Format(" fill={0:0.##}", sprite.fillAmount);
			if (c is SpriteRenderer renderer) line += " sprite=" + renderer.sprite.name;
			if (c is UILabel label) line += " text=" + label.text;
			if (c is UIProgressBar bar) line += Format(" value={0:0.##}", bar.value);
			if (c is Camera cam) line += Format(" rect=({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##}) size={4:0.##}",
				cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height, cam.orthographicSize);
		}
		return line;
	}

	static string Format (string format, params object[] values) {
		return string.Format(CultureInfo.InvariantCulture, format, values);
	}
	#endregion
}
