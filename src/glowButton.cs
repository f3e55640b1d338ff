/*
 * Flashes the Image to the colour 009ACC and back over two 0.2-second yoyo loops.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class glowButton : MonoBehaviour {

	public void playAnimation () {

		GetComponent<Image>().DOColor(changeColor.hexToColor("009ACC"),0.2f).SetLoops(2,LoopType.Yoyo);
	}

}
