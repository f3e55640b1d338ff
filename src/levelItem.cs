/*
 * On tap, plays a sound, stores levelNumber in saveManager.selectedLevel, shows the transition and
 * loads the "game" scene 0.4 seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelItem : MonoBehaviour {

	public int levelNumber;
	public Image logoImage;
	public Image clearedImage;

	public void clickedLevelItem()
	{
		AudioManager.instance.playTap ();
		saveManager.selectedLevel = levelNumber;
		nonDestruct.instance.ShowTransition ();
		Invoke ("delayLevelLoad", 0.4f);
	}

	void delayLevelLoad()
	{
		Application.LoadLevel ("game");
	}

}
