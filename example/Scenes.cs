// The scenes as the engine would load them: each builder makes the scene's objects and wires their fields.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TQLib;

public static class Scenes {
	/// <summary>
	/// The order of registration gives the scene numbers, splash 0, levels 1 and game 2, since
	/// PlayerLoop.sceneIndex finds a name by its place in this list; loading scene 0 at start
	/// builds splash.
	/// </summary>
	public static void Register() {
		PlayerLoop.RegisterScene("splash", splash);
		PlayerLoop.RegisterScene("levels", levels);
		PlayerLoop.RegisterScene("game", game);
	}

	/// <summary>
	/// The GameObject constructor adds a Transform, or a RectTransform when one is listed, then the
	/// other components, and enters the object in PlayerLoop.objects; SetParent with false keeps
	/// the zero local position, and a null parent leaves a root object.
	/// </summary>
	static GameObject make(string name, GameObject parent, params Type[] components) {
		var made = new GameObject(name, components);
		if (parent != null) {
			made.transform.SetParent(parent.transform, false);
		}
		return made;
	}

	/// <summary>
	/// The panel is switched off before any frame has run, so the behaviours on it and its children
	/// are not awakened until something activates it; returning the panel lets the call sit inside
	/// a field assignment.
	/// </summary>
	static GameObject hidden(GameObject panel) {
		panel.SetActive(false);
		return panel;
	}

	static Text text(string name, GameObject parent) {
		return make(name, parent, typeof(Text)).GetComponent<Text>();
	}

	static Button button(string name, GameObject parent) {
		return make(name, parent, typeof(Button)).GetComponent<Button>();
	}

	// Scene 0: the manager that every later scene uses, with its hidden panels, and the object that opens the levels.
	static void splash() {
		GameObject manager = make("manager", null, typeof(nonDestruct), typeof(AudioManager), typeof(TQBilling), typeof(localPrice),
			typeof(TQ_Ads), typeof(TQ_CrossAdManager), typeof(TQ_Analytics), typeof(TQ_RateUs), typeof(TQ_ShareManager), typeof(Diffusion),
			typeof(TQHelper), typeof(TQ_NotificationManager), typeof(TQ_LeaderboardManager), typeof(StartAppBackPlugin));
		var audio = manager.GetComponent<AudioManager>();
		// DeclaredOnly keeps inherited public fields such as Behaviour.enabled out, which are not
		// AudioSources and would make SetValue throw; the static instance is a property, so
		// GetFields skips it and only the four sources are wired, each on its own child named
		// after the field.
		foreach (FieldInfo field in typeof(AudioManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			field.SetValue(audio, make(field.Name, manager, typeof(AudioSource)).GetComponent<AudioSource>());
		}
		var keeper = manager.GetComponent<nonDestruct>();
		keeper.storePage = hidden(make("store", manager));
		// Every public field declared on localPrice receives a Text made under the hidden store
		// page, so each of those fields has to accept a Text.
		foreach (FieldInfo field in typeof(localPrice).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly)) {
			field.SetValue(manager.GetComponent<localPrice>(), text(field.Name, keeper.storePage));
		}
		keeper.spinWheel = hidden(make("spinWheel", manager, typeof(SpinWheel)));
		var wheel = keeper.spinWheel.GetComponent<SpinWheel>();
		wheel.closeBtn = button("close", keeper.spinWheel);
		wheel.animationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		wheel.winPanel = make("winPanel", keeper.spinWheel);
		wheel.winPanelText = text("winText", wheel.winPanel);
		wheel.NoSpinTickets = make("noTickets", keeper.spinWheel);
		wheel.ticketCount = text("ticketCount", keeper.spinWheel);
		wheel.ticketflyAway = hidden(make("ticketFlyAway", keeper.spinWheel));
		keeper.rateUsPanel = hidden(make("rateUs", manager));
		keeper.transition = hidden(make("transition", manager));
		var ads = manager.GetComponent<TQ_CrossAdManager>();
		ads.fullScreenObject = hidden(make("fullScreenAd", manager, typeof(Image)));
		ads.adImage = ads.fullScreenObject.GetComponent<Image>();
		// The splash object is a root of its own, not under the manager, so the next scene load
		// destroys it while the manager, kept by nonDestruct, stays.
		make("splash", null, typeof(loadMainMenu));
	}

	// Scene 1: the pack list, and the list of the opened pack's levels.
	static void levels() {
		var controller = make("levelController", null, typeof(levelController)).GetComponent<levelController>();
		controller.levelPackHolder = make("levelPackHolder", null);
		controller.goldCoinsCount = text("goldCoinsCount", null);
		// The item is a template: MakePrefab later takes it out of the scene, and Instantiate in
		// openPack points each copy's logoImage and clearedImage at the copy's own Image
		// components, because both lie inside the item's tree.
		GameObject item = make("levelItem", null, typeof(levelItem), typeof(Image));
		item.GetComponent<levelItem>().logoImage = item.GetComponent<Image>();
		item.GetComponent<levelItem>().clearedImage = hidden(make("cleared", item, typeof(Image))).GetComponent<Image>();
		// The pack's levelItemPrefab and levelItemHolder lie outside its tree, so every pack clone
		// shares the one item template and the one holder.
		GameObject pack = make("levelPack", null, typeof(levelPackController));
		var packController = pack.GetComponent<levelPackController>();
		packController.packNumberText = text("number", pack);
		packController.progressText = text("progress", pack);
		packController.lockImage = make("lock", pack);
		packController.levelItemPrefab = PlayerLoop.MakePrefab(item);
		packController.levelItemHolder = make("levelItemHolder", null);
		controller.levelPack = PlayerLoop.MakePrefab(pack);
		make("background", null, typeof(Image), typeof(changeColor));
	}

	// Scene 2: one level, its keypad and word slots, and the level-cleared panel.
	static void game() {
		GameObject ui = make("GameSceneUiController", null, typeof(GameSceneUiController));
		var controller = ui.GetComponent<GameSceneUiController>();
		controller.logoImage = make("picture", ui, typeof(Image)).GetComponent<Image>();
		controller.category = text("category", ui);
		controller.helpPanel = make("helpPanel", ui);
		controller.helpText = text("helpText", controller.helpPanel);
		controller.wordsHolder = make("wordsHolder", ui, typeof(GridLayoutGroup));
		// Listing RectTransform makes it the object's transform, which the cast needs; without it
		// the cast would throw InvalidCastException.
		controller.keypadHolder = (RectTransform)make("keypadHolder", ui, typeof(RectTransform), typeof(GridLayoutGroup)).transform;
		controller.freeGame = hidden(make("freeGame", ui, typeof(Button)));
		text("title", controller.freeGame);
		controller.goldCoinsCount = text("goldCoinsCount", ui);
		controller.indicator = make("indicator", ui, typeof(Image)).GetComponent<Image>();
		GameObject letter = make("letter", null, typeof(Button), typeof(KeyPadButton));
		text("Text", letter);
		controller.jumbleLetterBtn = PlayerLoop.MakePrefab(letter);
		controller.wordButtonPrefab = PlayerLoop.MakePrefab(make("slot", null));
		GameObject space = make("space", null);
		text("Text", space);
		controller.spaceCharacter = PlayerLoop.MakePrefab(space);
		make("GameController", null, typeof(GameController));

		var cleared = make("levelClearedManager", null, typeof(levelClearedManager)).GetComponent<levelClearedManager>();
		cleared.Panel = hidden(make("Panel", cleared.gameObject));
		cleared.freeCoinProgress = make("freeCoinProgress", cleared.Panel);
		cleared.correctAnswer = make("correctAnswer", cleared.Panel, typeof(Text));
		cleared.prevBtn = button("prev", cleared.Panel).gameObject;
		cleared.nextBtn = button("next", cleared.Panel).gameObject;
		cleared.shareBtn = hidden(button("share", cleared.Panel).gameObject);
		cleared.boostPack = hidden(button("boostPack", cleared.Panel).gameObject);
		cleared.noAdsPack = hidden(button("noAdsPack", cleared.Panel).gameObject);
		make("background", null, typeof(Image), typeof(changeColor));
		make("glow", null, typeof(Image), typeof(Button), typeof(glowButton));
	}
}
