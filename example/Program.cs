// The engine's part of a scene, no more: points AdsWL at a server and loads GameBtnManager.
using UnityEngine;

public class Program {

	// usage: example [SERVER_URL]
	public static void Main(string[] args){
		if(args.Length > 0){
			AdsWL.Server = args[0];
		}
		new GameObject().AddComponent<GameBtnManager>();
	}
}
