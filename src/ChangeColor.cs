/*
 * Tints this object's Image with the dataManager.bgColor entry picked by selectedColor, at Start
 * and again whenever nonDestruct.OnChangeColor fires while enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Globalization;

public class changeColor : MonoBehaviour {

	void OnEnable () {
		nonDestruct.OnChangeColor += ChangeColor;

	}
	void OnDisable () {
		nonDestruct.OnChangeColor -= ChangeColor;
	}
	void Start () {
		ChangeColor ();
	}

	void ChangeColor()
	{
		gameObject.GetComponent<Image> ().color = hexToColor (dataManager.bgColor [dataManager.selectedColor]);

	}


	public static Color hexToColor(string hex) 
	{
		// Both prefixes are stripped, so "#FF8000" and "0xFF8000" give red 255, green 128, blue 0,
		// alpha 255.
		hex = hex.Replace ("0x", "");
		hex = hex.Replace ("#", "");
		byte a = 255;
		// Fewer than six hex digits make Substring throw; only an eight-digit string sets alpha.
		byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
		byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
		if (hex.Length == 8){
			a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);
		}
		return new Color32(r,g,b,a);
	}
}
