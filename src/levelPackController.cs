/*
 * Shows one pack's number, progress and lock, and when an unlocked pack is opened, refills the
 * shared dataManager.levelData from the pack's text and rebuilds one level item per line under
 * levelItemHolder.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class levelPackController : MonoBehaviour {

	public int packNumber;
	public int totalLevels;
	public int clearedLevel;
	// Stays locked until levelController opens it.
	public bool locked=true;
	public Text packNumberText;
	public Text progressText;
	public GameObject lockImage;
	public GameObject levelItemPrefab;
	public GameObject levelItemHolder;

	public void updateData(){
		packNumberText.text = "Pack " + packNumber;
		progressText.text = clearedLevel + "/" + totalLevels;
		lockImage.SetActive(locked);
	}

	/// <summary>
	/// Fills dataManager.levelData from the pack's lines, fileName|correctString|letters|helpString|category,
	/// and lists one levelItem for each level.
	/// </summary>
	public void openPack(){
		AudioManager.instance.playTap();
		// A locked pack still plays the tap but changes neither the selection nor the list.
		if(locked)
			return;
		saveManager.currentSelectedPack = packNumber;
		dataManager.levelData.Clear();
		// Old items go first, so opening another pack replaces the list instead of adding to it.
		foreach(Transform child in levelItemHolder.transform)
			Destroy(child.gameObject);

		// Pack 2 reads dataManager.packs[1]; a line with fewer than five fields makes fields[4]
		// throw IndexOutOfRangeException.
		foreach(string line in dataManager.packs[packNumber-1].Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries)){
			string[] fields = line.Split('|');
			LevelData level = new LevelData();
			level.fileName = fields[0];
			level.correctString = fields[1];
			level.letters = fields[2].ToList();
			level.helpString = fields[3];
			level.category = fields[4];
			dataManager.levelData.Add(level);

			GameObject temp = Instantiate(levelItemPrefab);
			temp.transform.SetParent(levelItemHolder.transform,false);
			levelItem item = temp.GetComponent<levelItem>();
			// The first line gives levelNumber 0, matching its index in levelData.
			item.levelNumber = dataManager.levelData.Count-1;
			item.logoImage.sprite = Resources.Load<Sprite>("Levels/" + packNumber + "/" + level.fileName);
			// Solved words are stored in upper case.
			item.clearedImage.gameObject.SetActive(dataManager.levelPack[packNumber-1].cleared.Contains(level.correctString.ToUpper()));
		}
	}
}
