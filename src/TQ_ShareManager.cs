/*
 * Shares text through the Diffusion component on the same object, with an optional screenshot.
 * Share starts a coroutine that first waits for the end of the frame, so the rendered screen can
 * be read. The screen is then captured, encoded as PNG and written to persistent storage, and the
 * file path is handed to Diffusion.
 */
using UnityEngine; 
using System.Collections;
using System.IO;
public class TQ_ShareManager : MonoBehaviour {
	
	public static TQ_ShareManager instance {get;private set;}
	void Awake(){
		instance = this;
	}
	private Diffusion diffusion;
	 
	void Start () {
		diffusion = GetComponent<Diffusion>();
	}
	public void Share(string content , bool screenshot ){
		StartCoroutine(shareCoroutine(content , string.Empty , screenshot));
	}

	IEnumerator shareCoroutine(string content , string urlToShare, bool shareScreenshot){
		Debug.Log ("Share coroutine started");
		// ReadPixels reads the current render target, which holds the finished frame only after
		// this wait.
		yield return new WaitForEndOfFrame();
		if(shareScreenshot){
			Texture2D screenTexture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,true);
			screenTexture.ReadPixels(new Rect(0,0,Screen.width,Screen.height),0,0);
			screenTexture.Apply();
			
			byte[] dataToSave = screenTexture.EncodeToPNG();
			// The file name uses local time to the second.
			string destination = Path.Combine(Application.persistentDataPath,System.DateTime.Now.ToString("yyyy-MM-dd-HHmmss") +".png");
			File.WriteAllBytes(destination,dataToSave);
			
			diffusion.Share(content,urlToShare , destination);
		} else {
			diffusion.Share(content,urlToShare);
		}
	}
   }
