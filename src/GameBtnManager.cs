/*
 * A component that, on Start, runs the coroutine from AdsWL.getAds and, when DownloadImg is
 * called, downloads each listed ad image in list order and saves it under its filename. Awake
 * stores the instance in a static field so other code can reach it.
 */
using System.Collections;
using UnityEngine;

public class GameBtnManager : MonoBehaviour {

	public static GameBtnManager gameBtnManager = null;

	void Awake(){
		gameBtnManager = this;
	}

	void Start(){
		StartCoroutine(new AdsWL().getAds());
	}

	public void DownloadImg(){
		StartCoroutine(downloadImgs());
	}

	private IEnumerator downloadImgs(){
		FileManager fileManager = new FileManager();
		foreach(GameWL gameWL in AdsWL.gameWLManager.gameWLs){
			WWW www_instance = new WWW(gameWL.img);
			yield return www_instance;
			// A failed download is logged and skipped, and the loop goes on to the next ad.
			if(www_instance.error != null){
				Debug.Log(www_instance.error);
			}else{
				fileManager.SaveNativeFile(www_instance.bytes, fileManager.PathForFile(gameWL.filename));
			}
		}
		// Set even when some downloads failed.
		AdsWL.bUpdateImageToBtn = true;
	}
}
