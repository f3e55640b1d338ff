/*
 * Plays each player action through the example's scenes, driving the game by tapping with
 * SendMessage and running the loop for simulated seconds, then checks scene objects, saved data
 * and the console lines the stubs log. A test that needs earlier state sets it, saves it through
 * dataManager or PlayerPrefs, and calls launch again. A relaunch keeps the save folder but resets
 * the game's statics, so only what was saved survives. The starting save holds 10 coins and two
 * packs of 15 and 3 levels, with only the first pack open.
 */
using System.IO;
using System.Linq;
using TQLib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each thing a player can do, played through the example's scenes.
public class PlayTests : GameTest {
	[Fact]
	public void StartLoadsTheSavedGameAndOpensThePackList() {
		// Set before the relaunch so the new launch reads 42 from the prefs file in place of the
		// default 10.
		PlayerPrefs.SetInt("CoinsCount", 42);
		launch();
		PlayerLoop.Run(1);
		Assert.Equal("42", text("goldCoinsCount"));
		Assert.Equal(2, all("levelPack(Clone)").Length);
	}

	[Fact]
	public void PackListShowsProgressLocksAndCoins() {
		GameObject[] packs = all("levelPack(Clone)");
		// Progress reads cleared/total, so the packs hold 15 and 3 levels; only the second starts
		// locked.
		Assert.Equal("0/15", packs[0].GetComponent<levelPackController>().progressText.text);
		Assert.Equal("0/3", packs[1].GetComponent<levelPackController>().progressText.text);
		Assert.False(packs[0].GetComponent<levelPackController>().lockImage.activeSelf);
		Assert.True(packs[1].GetComponent<levelPackController>().lockImage.activeSelf);
		Assert.Equal("10", text("goldCoinsCount"));
	}

	[Fact]
	public void LevelListMarksClearedLevelsAndStartsOne() {
		// Cleared words are stored upper-case, while picture sprites carry the lower-case resource
		// name; TIGER is the second level, index 1.
		dataManager.levelPack[0].cleared.Add("TIGER");
		tap(all("levelPack(Clone)")[0], "openPack");
		GameObject[] items = all("levelItem(Clone)");
		Assert.Equal(15, items.Length);
		Assert.Equal(new[] { false, true }, items.Take(2).Select(i => i.GetComponent<levelItem>().clearedImage.gameObject.activeSelf));
		tap(items[1], "clickedLevelItem");
		Assert.Equal("tiger", find("picture").GetComponent<Image>().sprite.name);
	}

	[Fact]
	public void LevelSetUpShowsPictureCategoryHelpSlotsAndKeypad() {
		// The level index is zero-based, so this is the fourth level of pack one.
		startLevel(1, 3);
		Assert.Equal("icecream", find("picture").GetComponent<Image>().sprite.name);
		Assert.Equal("Food", text("category"));
		Assert.Equal("A cold treat in a cone", GameSceneUiController.instance.helpText.text);
		// Each empty slot shows as $ and the gap between the words stays a space, drawn by its own
		// space object.
		Assert.Equal("$$$ $$$$$", slots());
		Assert.Equal(" ", all("space(Clone)").Single().GetComponentInChildren<Text>().text);
		Assert.Equal(16, GameController.instance.keypadObjects.Count);
	}

	[Fact]
	public void ATapPlacesALetterAndASecondSendsItBack() {
		startLevel(1, 0);
		type("l");
		Assert.Equal("L$$$$", slots());
		// The placed key is the one marked isMoved; tapping it again empties its slot.
		tap(GameController.instance.keypadObjects.First(key => key.GetComponent<KeyPadButton>().isMoved), "buttonPressed");
		Assert.Equal("$$$$$", slots());
	}

	[Fact]
	public void ARightAnswerIsSavedAndShowsTheClearedPanel() {
		startLevel(1, 0);
		type("apple");
		Assert.Equal("APPLE", text("correctAnswer"));
		// The save is written at once, so the file in the save folder already holds the word.
		Assert.Contains("APPLE", File.ReadAllText(Path.Combine(saveFolder, "savedGames.gd")));
	}

	[Fact]
	public void AWrongAnswerBuzzesFlashesRedAndSendsBackTheLastLetter() {
		startLevel(1, 0);
		// A wrong order fills all five slots and is judged at once: the buzz is logged by the
		// AudioSource stub, the indicator turns red and only the last letter, A, goes back.
		type("pplea");
		Assert.Contains("AudioSource.Play buzzAudio", output.ToString());
		Assert.Equal(1, GameSceneUiController.instance.indicator.color.r);
		Assert.Equal("PPLE$", slots());
		Assert.Null(find("Panel"));
	}

	[Fact]
	public void HintsCostCoinsAndOpenTheStoreWhenShort() {
		startLevel(1, 0);
		tap(find("GameController"), "showHint");
		Assert.True(GameSceneUiController.instance.helpPanel.activeSelf);
		tap(find("GameController"), "showALetter");
		Assert.Equal(4, slots().Count(c => c == '$'));
		tap(find("GameController"), "removeExtraLetter");
		// Only the five keys that spell APPLE stay active.
		Assert.Equal(5, GameController.instance.keypadObjects.Count(key => key.activeSelf));
		// From 10 coins, the revealed letter and the removed keys together leave 4, so the two
		// hints cost 6.
		Assert.Equal(4, dataManager.CoinsCount);
		tap(find("GameController"), "fullReveal");
		// With 4 coins the full reveal only opens the store; with 7 it goes through and shows the
		// answer.
		Assert.Equal(4, dataManager.CoinsCount);
		Assert.NotNull(find("store"));
		dataManager.CoinsCount = 7;
		tap(find("GameController"), "fullReveal");
		PlayerLoop.Run(1);
		Assert.Equal("APPLE", text("correctAnswer"));
	}

	[Fact]
	public void NextPreviousAndBackToTheLevels() {
		startLevel(1, 0);
		tap(find("GameController"), "loadNext");
		Assert.Equal("tiger", find("picture").GetComponent<Image>().sprite.name);
		tap(find("GameController"), "previousLevel");
		Assert.Equal("apple", find("picture").GetComponent<Image>().sprite.name);
		// Going back from the first level returns to the level list, and pack one asks for no
		// rating.
		tap(find("GameController"), "previousLevel");
		Assert.NotNull(find("levelController"));
		Assert.Null(find("rateUs"));
	}

	[Fact]
	public void RateUsIsAskedFromPackTwoOnce() {
		// Pack index 1 is unlocked and saved, and the relaunch reads it back so pack two can be
		// opened.
		nonDestruct.instance.unlockedPack.Add(1);
		dataManager.Save();
		launch();
		PlayerLoop.Run(1);
		startLevel(2, 0);
		tap(find("GameController"), "loadNext");
		Assert.NotNull(find("rateUs"));
		// Hiding the panel lets the next find tell whether it is shown a second time.
		find("rateUs").SetActive(false);
		tap(find("GameController"), "loadNext");
		Assert.Null(find("rateUs"));
	}

	[Fact]
	public void TheFifthWordFillsTheBarAndGivesATicketAndTheWheel() {
		// Four earlier correct words make this solve the fifth, which fills the bar to a scale of
		// 1.
		LevelPack.corrects = 4;
		startLevel(1, 0);
		type("apple");
		PlayerLoop.Run(2);
		Assert.Equal(1, find("freeCoinProgress").transform.localScale.x);
		// Exactly one of the three offers is shown.
		Assert.Single(new[] { "share", "boostPack", "noAdsPack" }, name => find(name) != null);
		Assert.Equal(1, dataManager.spinTicketCount);
		Assert.NotNull(find("spinWheel"));
		Assert.Null(find("noTickets"));
	}

	[Fact]
	public void ATicketSpinsTheWheelAndPaysItsPrize() {
		nonDestruct.instance.showSpinWheel();
		// With no tickets the spin only shows noTickets; with one, five more seconds let the wheel
		// stop and pay.
		tap(find("spinWheel"), "Spin");
		Assert.NotNull(find("noTickets"));
		dataManager.spinTicketCount = 1;
		tap(find("spinWheel"), "Spin");
		PlayerLoop.Run(5);
		// Ten 36-degree slots numbered from 1: a z of 100 gives 100/36 + 1 = 3, paying 8 coins;
		// slot 7 pays no coins but leaves 2 tickets after the spin used its one.
		int prize = (int)find("spinWheel").transform.eulerAngles.z / 36 + 1;
		int[] coins = { 0, 2, 4, 8, 2, 0, 2, 0, 2, 10, 5 };
		Assert.Equal(10 + coins[prize], dataManager.CoinsCount);
		Assert.Equal(prize == 7 ? 2 : 0, dataManager.spinTicketCount);
	}

	[Fact]
	public void StoreShowsInventoryPricesAndPurchasesAnswerUnpaid() {
		nonDestruct.instance.showStorePage();
		Assert.Equal("$0.49", text("Coins_20_Price"));
		// Purchases fail unless Unibiller.purchasesPassInTests is set, so coins stay at 10.
		tap(find("manager"), "purchaseItem", "20_coins");
		Assert.Equal(10, dataManager.CoinsCount);
		Assert.Contains("Purchase failed: 20_coins", output.ToString());
		tap(find("manager"), "restoreTransection");
		Assert.Contains("no transactions to restore", output.ToString());
	}

	[Fact]
	public void ARestartKeepsCoinsTicketsClearedWordsAndUnlockedPacks() {
		startLevel(1, 0);
		type("apple");
		dataManager.spinTicketCount = 3;
		nonDestruct.instance.unlockedPack.Add(1);
		nonDestruct.instance.CreditCoins(5);
		launch();
		PlayerLoop.Run(1);
		// The 10 starting coins plus the 5 credited.
		Assert.Equal(15, dataManager.CoinsCount);
		Assert.Equal(3, dataManager.spinTicketCount);
		Assert.Equal("1/15", all("levelPack(Clone)")[0].GetComponent<levelPackController>().progressText.text);
		Assert.False(all("levelPack(Clone)")[1].GetComponent<levelPackController>().locked);
	}

	[Fact]
	public void AdsShowAfterStartUnlessRemovedAndTheBackKeyQuits() {
		PlayerLoop.Run(1);
		TQ_Ads.instance.checkIfAdIsRecentlyShown();
		Assert.Contains("StartApp: banner shown", output.ToString());
		Assert.Contains("AdTapsy: interstitial shown", output.ToString());
		nonDestruct.instance.UpdateCoins("remove_ads");
		launch();
		// Cleared after the relaunch so only the new launch's frames are checked for a banner.
		output.GetStringBuilder().Clear();
		PlayerLoop.Run(2);
		Assert.DoesNotContain("banner shown", output.ToString());
		// GetKeyUp sees the released Escape on the next frame, which quits.
		PlayerLoop.Release(KeyCode.Escape);
		PlayerLoop.Frame();
		Assert.True(PlayerLoop.quit);
	}

	[Fact]
	public void CrossPromotionOnALaterLaunchDropsInstalledAppsAndOpensTheStore() {
		string picture = new System.Uri(Path.Combine(System.AppContext.BaseDirectory, "Resources/Levels/1/apple.png")).AbsoluteUri;
		// The ad list goes where crossAdUrl points; both apps show a level picture through a file
		// URL, and app one also lists com.one.lite as a bundle to check.
		File.WriteAllText(Path.Combine(saveFolder, "ads.json"), "{\"Android\":[" + string.Join(",", new[] { "one", "two" }.Select(app =>
			"{\"ButtonTitle\":\"GET " + app + "\",\"BundleID\":\"com." + app + "\",\"BundleIDCheck\":\"com." + app + (app == "one" ? ",com.one.lite" : "") + "\",\"PIURL\":\"" + picture + "\"}")) + "]}");
		launch();
		// Marked installed before the first frame, so app one is dropped and only app two is
		// offered.
		TQHelper.instance.installedApps.Add("com.one.lite");
		PlayerLoop.Run(1);
		Assert.NotNull(find("fullScreenAd"));
		startLevel(1, 0);
		Assert.Equal("GET two", text("title"));
		tap(find("GameController"), "freeGame");
		Assert.Contains("OpenURL market://details?id=com.two", output.ToString());
	}

	[Fact]
	public void AskAFriendSharesAScreenshot() {
		startLevel(1, 0);
		tap(find("GameController"), "askFriend");
		string screenshot = Directory.GetFiles(saveFolder, "*.png").Single();
		// Only the start is checked, as the stub encodes blank pixels.
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(screenshot).Take(4));
		Assert.Contains("Diffusion: share \"Can you guess the word in this picture?\"  " + screenshot, output.ToString());
	}

	[Fact]
	public void RateUsOpensTheStoreAndIsRemembered() {
		tap(find("manager"), "openRateUsURL");
		Assert.Contains("OpenURL market://details?id=com.example.picsAndWord", output.ToString());
		// After the relaunch the rating is remembered, so the panel no longer opens.
		launch();
		PlayerLoop.Run(1);
		nonDestruct.instance.showRateUsPanel();
		Assert.Null(find("rateUs"));
	}

	[Fact]
	public void TheBackgroundSwitchesColourAndTheGlowButtonFlashesBack() {
		tap(find("manager"), "changeBgColor");
		Assert.Equal(changeColor.hexToColor("696969"), find("background").GetComponent<Image>().color);
		startLevel(1, 0);
		Assert.Equal(changeColor.hexToColor("696969"), find("background").GetComponent<Image>().color);
		// The glow flashes and ends back at white.
		tap(find("glow"), "playAnimation");
		Assert.Equal(new Color(1, 1, 1), find("glow").GetComponent<Image>().color);
	}
}
