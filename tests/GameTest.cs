using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TQLib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Launches the game as the example host does, with the example's scenes, in a save folder of its own.
public abstract class GameTest : IDisposable {
	static readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();
	protected readonly string saveFolder = Directory.CreateTempSubdirectory().FullName;

	protected GameTest() {
		Console.SetOut(output);
		Application.persistentDataPath = saveFolder;
		launch();
		PlayerLoop.Run(1);
	}

	// The game's statics as built, before any test has changed them.
	static readonly Dictionary<FieldInfo, object> builtStatics = new[] { typeof(dataManager), typeof(saveManager), typeof(LevelPack),
		typeof(TQ_RateUs), typeof(nonDestruct), typeof(GameController), typeof(TQ_CrossAdManager), typeof(TQ_Constanst), typeof(Unibiller), typeof(AdTapsy) }
		.SelectMany(type => type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).ToDictionary(field => field, field => field.GetValue(null));

	// A new launch on the same save folder, up to its first frame, with the game's statics as built.
	protected void launch() {
		PlayerLoop.Reset();
		foreach (var built in builtStatics) {
			built.Key.SetValue(null, built.Value is ICollection && !(built.Value is Array) ? Activator.CreateInstance(built.Value.GetType()) : built.Value);
		}
		TQ_Constanst.crossAdUrl = new Uri(Path.Combine(saveFolder, "ads.json")).AbsoluteUri;
		Scenes.Register();
		Application.LoadLevel(0);
		PlayerLoop.Frame();
	}

	protected static GameObject[] all(string name) {
		return PlayerLoop.objects.Where(o => o.name == name).ToArray();
	}

	protected static GameObject find(string name) {
		return GameObject.Find(name);
	}

	protected static string text(string name) {
		return find(name).GetComponent<Text>().text;
	}

	// Taps as the host does, then runs a second.
	protected static void tap(GameObject target, string method, object arg = null) {
		target.SendMessage(method, arg);
		PlayerLoop.Run(1);
	}

	protected static void startLevel(int pack, int level) {
		tap(all("levelPack(Clone)")[pack - 1], "openPack");
		tap(all("levelItem(Clone)")[level], "clickedLevelItem");
	}

	// Taps the keypad letters that spell the word.
	protected static void type(string letters) {
		foreach (char letter in letters) {
			GameController.instance.keypadObjects.First(key => key.activeSelf && !key.GetComponent<KeyPadButton>().isMoved
				&& key.GetComponentInChildren<Text>().text == letter.ToString().ToUpper()).SendMessage("buttonPressed");
		}
		PlayerLoop.Run(1);
	}

	protected static string slots() {
		return new string(GameController.instance.characters.ToArray());
	}

	public void Dispose() {
		PlayerLoop.Reset();
		Console.SetOut(console);
		Directory.Delete(saveFolder, true);
	}
}
