/*
 * Builds the level-pack menu. Start hides the transition, reads the bundled Levels/data text,
 * splits it into packs and their levels, pads dataManager.levelPack to match, and spawns one
 * levelPackController per pack with its counts and lock state. It also keeps the coin label
 * current through nonDestruct.OnChangeCoins.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System.IO;
using System;

public class levelController : MonoBehaviour {

	public GameObject levelPack;
	public GameObject levelPackHolder;
	public Text goldCoinsCount;
	// Use this for initialization
	void Start () {
     


		nonDestruct.instance.HideTransition();
		GetLevelPacks();   
		goldCoinsCount.text = dataManager.CoinsCount.ToString();
		// This is removed in OnDestroy.
		nonDestruct.OnChangeCoins += HandleOnChangeCoins;
		

	}
	public void showCoinsPanel()
	{
		AudioManager.instance.playTap ();
		nonDestruct.instance.showStorePage ();
	}

	void HandleOnChangeCoins ()
	{
		goldCoinsCount.text = dataManager.CoinsCount.ToString();
	}

	void OnDestroy()
	{
		nonDestruct.OnChangeCoins -= HandleOnChangeCoins;
	}


	void GetLevelPacks()
	{



		TextAsset levelData = Resources.Load ("Levels/data", typeof(TextAsset)) as TextAsset;  
       

		if(levelData==null)
		{
			Debug.LogError("File not found");
			return;
		}


		// Each "[Level]" section is one pack and each non-empty line inside it one level;
		// levelStatus must run before the loop so levelPack[i-1] exists.
		dataManager.packs  = levelData.ToString ().Split (new string[] { "[Level]" }, System.StringSplitOptions.RemoveEmptyEntries).ToList ();
		levelStatus ();
		for (int i=1; i<= dataManager.packs.Count; i++) {
			List<string> IndividualLevel = dataManager.packs [i-1].Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();

			GameObject temp=Instantiate(levelPack);
			temp.transform.SetParent(levelPackHolder.transform,false);
			temp.GetComponent<levelPackController>().packNumber=i;
			temp.GetComponent<levelPackController>().totalLevels=IndividualLevel.Count;
			temp.GetComponent<levelPackController>().clearedLevel=dataManager.levelPack[i-1].cleared.Count;

			// Pack 1 is always open; pack i opens when pack i-1 has at least 15 cleared levels or
			// unlockedPack contains i-1, so pack 3 opens after 15 clears in pack 2.
			if(i==1)
			{
				temp.GetComponent<levelPackController>().locked=false;
			}
			else if(dataManager.levelPack[i-2].cleared.Count>=15)
			{
				temp.GetComponent<levelPackController>().locked=false;             
			}
			else if(nonDestruct.instance.unlockedPack.Contains(i-1))
			{
				temp.GetComponent<levelPackController>().locked=false;             
			}

			temp.GetComponent<levelPackController>().updateData();

		}
        
	}

	public void levelStatus()
	{


		// Only grows the list: existing entries keep their progress, and a saved list longer than
		// packs is left as is.
		if(dataManager.levelPack.Count==dataManager.packs.Count)
		{
			return;
		}
        


		if (dataManager.levelPack.Count == 0) {
			for (int i = 0; i < dataManager.packs.Count; i++) {
				dataManager.levelPack.Add (new LevelPack());
			}
		} else if (dataManager.levelPack.Count < dataManager.packs.Count) {
			int oldCount=dataManager.levelPack.Count;
			for(int i=oldCount;i<dataManager.packs.Count;i++)
			{
				dataManager.levelPack.Add (new LevelPack());
			}
		}
	}


}
