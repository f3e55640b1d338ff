/*
 * Loads the scene at build index 1 a tenth of a second after Start.
 */
using UnityEngine;

public class loadMainMenu : MonoBehaviour {

	void Start(){
		Invoke("loadLevel",0.1f);
	}

	void loadLevel(){
		Application.LoadLevel(1);
	}
}
