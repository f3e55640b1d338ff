// The host's part of the engine: loads scene 0, then plays the game from commands read from standard input,
// running one second of game time after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TQLib;

public static class Program {
	static List<GameObject> shown = new List<GameObject>();

	public static void Main() {
		string crossAdUrl = Environment.GetEnvironmentVariable("CROSSAD_URL");
		if (!string.IsNullOrEmpty(crossAdUrl)) {
			TQ_Constanst.crossAdUrl = crossAdUrl;
		}
		Scenes.Register();
		Application.LoadLevel(0);
		PlayerLoop.Run(1);
		string line;
		while (!PlayerLoop.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) {
				continue;
			} else if (words[0] == "show") {
				shown.Clear();
				foreach (GameObject root in PlayerLoop.objects.Where(o => o.transform.parent == null).ToList()) {
					show(root, "");
				}
			} else if (words[0] == "wait") {
				PlayerLoop.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
			} else if (words[0] == "key") {
				PlayerLoop.Release(Enum.Parse<KeyCode>(words[1]));
			} else {
				send(words);
			}
			PlayerLoop.Run(1);
		}
	}

	// Prints the active objects as a tree, numbered, with the text, picture, colour and scale each shows.
	static void show(GameObject shownObject, string indent) {
		if (!shownObject.activeSelf) {
			return;
		}
		shown.Add(shownObject);
		string line = indent + "#" + shown.Count + " " + shownObject.name;
		var text = shownObject.GetComponent<Text>();
		var image = shownObject.GetComponent<Image>();
		var key = shownObject.GetComponent<KeyPadButton>();
		if (text != null && text.text != "") {
			line += " \"" + text.text + "\"";
		}
		if (image != null && image.sprite != null) {
			line += " [" + image.sprite.name + "]";
		}
		if (image != null && (image.color.r, image.color.g, image.color.b, image.color.a) != (1, 1, 1, 1)) {
			line += string.Format(CultureInfo.InvariantCulture, " color {0:0.##} {1:0.##} {2:0.##} {3:0.##}", image.color.r, image.color.g, image.color.b, image.color.a);
		}
		if (shownObject.transform.localScale.x != 1) {
			line += " scale " + shownObject.transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture);
		}
		if (key != null && key.slotID >= 0) {
			line += " in slot " + key.slotID;
		}
		Console.WriteLine(line);
		foreach (Transform child in shownObject.transform) {
			show(child.gameObject, indent + "  ");
		}
	}

	// Sends the tap to the named object, or to #N of the last show. A button may also switch an object on or off.
	static void send(string[] words) {
		int number;
		GameObject target = words[0].StartsWith("#") && int.TryParse(words[0].Substring(1), out number)
			? shown.ElementAtOrDefault(number - 1) : GameObject.Find(words[0]);
		if (target == null || words.Length < 2) {
			Console.WriteLine("usage: show | wait S | key NAME | OBJECT METHOD [ARG], with OBJECT an active object's name or #N");
		} else if (words[1] == "SetActive") {
			target.SetActive(bool.Parse(words[2]));
		} else {
			target.SendMessage(words[1], words.Length > 2 ? words[2] : null);
		}
	}
}
