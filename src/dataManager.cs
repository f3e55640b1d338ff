/*
 * Holds game-wide state in static fields (prices, costs, coin and ticket counts, purchases,
 * per-pack progress) and persists it. Save writes counts and purchase flags to PlayerPrefs and
 * XML-serialises levelPack and nonDestruct.instance.unlockedPack into two files under
 * persistentDataPath; Load reads them back. Save dereferences nonDestruct.instance, so that
 * instance must exist before Save, or before Load on a first launch, where Load falls into Save.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System;
using System.Linq;
using System.Xml.Serialization;
using DG.Tweening;

public static class dataManager  {

	public static List<string> packs ;
	public static List<string> selectedLevel;
	public static string Coins_20_LocalPrice="$0.99";
	public static string Coins_50_LocalPrice="$1.99";
	public static string Coins_100_LocalPrice="$2.99";
	public static string Coins_200_LocalPrice="$3.99";
	public static string Coins_300_LocalPrice="$4.99";
	public static string boost_startPrice="$5.99";
	public static string fiveTicketsPrice="$0.99";
	public static string removeAdsPrice="$1.99";
	public static bool removeAdsPurchased=false;
	public static bool boostStartPurchased=false;
	public static int RevealLetterCost=2;
	public static int RevelWordCost=7;
	public static int RevelHelpCost=1;
	public static int RemoveUnwantendLettersCost=3;
	/// <summary>
	/// selectedColor indexes this array, so it must stay at 0 or 1 unless colours are added.
	/// </summary>
	public static string[] bgColor= {"023636","696969"};
	public static int selectedColor = 0;


	public static int ticketSolnCount=0;
	public static int CoinsCount=10;
	public static int spinTicketCount=0;


	public static List<LevelData> levelData=new List<LevelData> ();
	public static List<LevelPack> levelPack=new List<LevelPack>();
	public static List<int> unlockPack= new List<int>();


	
	public static void Save()
	{
		PlayerPrefs.SetInt("CoinsCount",CoinsCount);
		PlayerPrefs.SetInt("spinTicketCount",spinTicketCount);
		PlayerPrefs.SetInt("removeAdsPurchased",removeAdsPurchased?1:0);
		PlayerPrefs.SetInt("boostStartPurchased",boostStartPurchased?1:0);
		// File.Create overwrites the earlier save; XmlSerializer ignores static members, so
		// LevelPack.corrects is not written, only each pack's cleared list.
		XmlSerializer packSerializer = new XmlSerializer(typeof(List<LevelPack>));
		FileStream file=File.Create(Application.persistentDataPath+"/savedGames.gd");
		packSerializer.Serialize(file,levelPack);
		file.Close();

		XmlSerializer unlockSerializer = new XmlSerializer(typeof(List<int>));
		FileStream file2=File.Create(Application.persistentDataPath+"/unlockedPack.gd");
		unlockSerializer.Serialize(file2,nonDestruct.instance.unlockedPack);
		file2.Close();
	}

	public static void Load()
	{
		if (File.Exists (Application.persistentDataPath+"/savedGames.gd") ) 
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			// These settings, refusing DTDs and external resolution, are reused for both files.
			settings.DtdProcessing = DtdProcessing.Prohibit;
			settings.XmlResolver = null;
			FileStream file=File.Open(Application.persistentDataPath+"/savedGames.gd",FileMode.Open);
			// A file the serializer cannot read raises InvalidOperationException, which is
			// swallowed, leaving levelPack at its in-memory value.
			try
			{
				using (XmlReader reader = XmlReader.Create(file, settings))
				{
					levelPack= (List<LevelPack>)new XmlSerializer(typeof(List<LevelPack>)).Deserialize(reader);
				}
			}
			catch (InvalidOperationException)
			{
			}

			file.Close();

			// unlockedPack is only restored when savedGames.gd also exists.
			if (File.Exists (Application.persistentDataPath+"/unlockedPack.gd") ) 
			{
				FileStream file2=File.Open(Application.persistentDataPath+"/unlockedPack.gd",FileMode.Open);
				try
				{
					using (XmlReader reader = XmlReader.Create(file2, settings))
					{
						nonDestruct.instance.unlockedPack= (List<int>)new XmlSerializer(typeof(List<int>)).Deserialize(reader);
					}
				}
				catch (InvalidOperationException)
				{
				}

				file2.Close();
			}

		}
		// The CoinsCount key marks that Save has run before; without it the current in-memory
		// values (10 coins and no purchases on a fresh start) are saved instead of read.
		if(PlayerPrefs.HasKey("CoinsCount"))
		{
			CoinsCount=PlayerPrefs.GetInt("CoinsCount");
			spinTicketCount=PlayerPrefs.GetInt("spinTicketCount");

			Debug.Log(PlayerPrefs.GetInt("removeAdsPurchased"));

			removeAdsPurchased=PlayerPrefs.GetInt("removeAdsPurchased")==1;
			boostStartPurchased=PlayerPrefs.GetInt("boostStartPurchased")==1;
			// unlockPack is read as a PlayerPrefsX int array under the key "unlockPack".
			unlockPack=PlayerPrefsX.GetIntArray("unlockPack").ToList();
		}
		else
		{
			Save();

		}
	}


}
[Serializable]
public class LevelPack
{
	public static int corrects;
	public List<string> cleared=new List<string>();
}
public class LevelData
{
	public string fileName;
	public string correctString;
	public List<char> letters=new List<char>();
	public string helpString;
	public string category;
}
