/*
 * Checks the rules that play rests on, one at a time, each on a fresh launch: pack unlocking,
 * padding of the pack list, judging of answers, removal of extra letters, save loading, hex
 * colours, wheel prizes and paid purchases.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules and branches that play rests on.
public class RuleTests : GameTest {
	static bool secondPackLocked() {
		// Reloads the levels scene so the locks are worked out again from the current data.
		Application.LoadLevel("levels");
		PlayerLoop.Run(1);
		return all("levelPack(Clone)")[1].GetComponent<levelPackController>().locked;
	}

	[Fact]
	public void APackOpensAfterFifteenClearedInThePreviousOrWhenThePreviousIsUnlocked() {
		// Fourteen cleared words keep pack two locked and the fifteenth opens it; with none
		// cleared, adding 1 to unlockedPack opens it too.
		dataManager.levelPack[0].cleared.AddRange(Enumerable.Range(1, 14).Select(i => "WORD" + i));
		Assert.True(secondPackLocked());
		dataManager.levelPack[0].cleared.Add("WORD15");
		Assert.False(secondPackLocked());
		dataManager.levelPack[0].cleared.Clear();
		nonDestruct.instance.unlockedPack.Add(1);
		Assert.False(secondPackLocked());
	}

	[Fact]
	public void LevelStatusPadsThePacksWithoutRemovingAny() {
		var controller = find("levelController").GetComponent<levelController>();
		dataManager.levelPack[0].cleared.Add("APPLE");
		// With a pack removed, levelStatus adds an empty one back and keeps pack one's APPLE; with
		// three packs it removes none.
		dataManager.levelPack.RemoveAt(1);
		controller.levelStatus();
		Assert.Equal(new[] { 1, 0 }, dataManager.levelPack.Select(pack => pack.cleared.Count));
		dataManager.levelPack.Add(new LevelPack());
		controller.levelStatus();
		Assert.Equal(3, dataManager.levelPack.Count);
	}

	[Fact]
	public void APartWordIsNotJudgedAndAWordSolvedTwiceIsStoredOnce() {
		startLevel(1, 0);
		// Four of five letters are not judged; checking again after the solve still stores APPLE
		// once.
		type("appl");
		Assert.DoesNotContain("buzzAudio", output.ToString());
		Assert.Null(find("Panel"));
		type("e");
		GameController.instance.checkSolution();
		PlayerLoop.Run(1);
		Assert.Equal(new[] { "APPLE" }, dataManager.levelPack[0].cleared);
	}

	[Fact]
	public void RemovingExtraLettersKeepsAKeyForEachLetterAndFreesTheSlotsOfTheOthers() {
		startLevel(1, 0);
		// The wrong K sits in a slot; removing extra letters frees it and leaves keys only for A,
		// P, P, L and E.
		type("k");
		tap(find("GameController"), "removeExtraLetter");
		Assert.Equal("$$$$$", slots());
		Assert.Equal("PLPEA", string.Concat(GameController.instance.keypadObjects.Select(key => key.GetComponentInChildren<Text>().text)));
	}

	[Fact]
	public void FirstRunWritesTheDefaultsAndAMalformedSaveKeepsTheCurrentData() {
		string saved = Path.Combine(saveFolder, "savedGames.gd");
		// The first launch already wrote 10 coins and a save file; loading a malformed save keeps
		// the cleared word held in memory.
		Assert.Equal(10, PlayerPrefs.GetInt("CoinsCount"));
		Assert.True(File.Exists(saved));
		dataManager.levelPack[0].cleared.Add("APPLE");
		File.WriteAllText(saved, "<not a save");
		dataManager.Load();
		Assert.Equal(new[] { "APPLE" }, dataManager.levelPack[0].cleared);
	}

	[Fact]
	public void HexColoursTakeAHashOrZeroXAndAnAlpha() {
		Assert.Equal(new Color32(2, 54, 54, 255), changeColor.hexToColor("#023636"));
		Assert.Equal(new Color32(2, 54, 54, 255), changeColor.hexToColor("0x023636"));
		// Eight digits carry alpha: 0x80 is 128.
		Assert.Equal(new Color32(2, 54, 54, 128), changeColor.hexToColor("02363680"));
	}

	[Fact]
	public void TheWheelsAngleNamesThePrize() {
		nonDestruct.instance.showSpinWheel();
		PlayerLoop.Run(1);
		// A z of 100 lands in slot 3 and pays 8, taking 10 to 18; a z of -10 lands in slot 10 and
		// pays 5, taking 18 to 23.
		SpinWheel.instance.transform.eulerAngles = new Vector3(0, 0, 100);
		SpinWheel.instance.StartCoroutine(SpinWheel.instance.DoSpin(0, 0));
		Assert.Equal(18, dataManager.CoinsCount);
		SpinWheel.instance.transform.eulerAngles = new Vector3(0, 0, -10);
		SpinWheel.instance.StartCoroutine(SpinWheel.instance.DoSpin(0, 0));
		Assert.Equal(23, dataManager.CoinsCount);
	}

	[Fact]
	public void APaidPurchaseDeliversWhatItsIdNames() {
		// Lets purchases pass, so each id delivers: 50 coins on top of 10, 5 tickets and no ads.
		Unibiller.purchasesPassInTests = true;
		nonDestruct.instance.buyCoins("50_coins");
		nonDestruct.instance.buyCoins("5_tickets");
		nonDestruct.instance.buyCoins("remove_ads");
		Assert.Equal(60, dataManager.CoinsCount);
		Assert.Equal(5, dataManager.spinTicketCount);
		Assert.True(dataManager.removeAdsPurchased);
	}
}
