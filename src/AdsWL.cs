/*
 * Fetches an ad list from a remote server and applies it to the shared static state. getAds posts
 * the app's details as JSON and waits on the request; getAdsRet then reads the reply's rc, msg and
 * data fields through getRMD. When rc is 0, ParseAdsXml loads the XML held in data into
 * gameWLManager, the XML is saved to a local file, and image downloading starts. The static fields
 * ret, rmd and gameWLManager are the results that other code reads, and ret stays -1 until a reply
 * parses without error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using System.Text;
using System.Xml;

public class AdsWL {

	public static string Server = "http://ads.example/service/wl";
	public static bool bTest = false;
	public static string session = null;
	
	// result from server
	public static int ret = -1;
	public static RMD rmd = null;
	/// <summary>
	/// Shared by every instance; its id is sent back as AdsWLVersion, so each parsed reply changes
	/// what the next request reports.
	/// </summary>
	public static GameWLManager gameWLManager = new GameWLManager();

	public static bool bUpdateImageToBtn = false;

	/// <summary>
	/// Marks "no valid result" so a failed request or parse never leaves an older rc in ret.
	/// </summary>
	private void Reset(){
		ret = -1; // failed
	}

	/// <summary>
	/// Throws inside the try if the reply is not JSON, lacks rc, msg or data, or rc is not an
	/// integer; in that case a fresh RMD is returned instead. It also sets the static rmd as a side
	/// effect.
	/// </summary>
	private RMD getRMD(string postRet){
		rmd = new RMD ();
		try{
			Debug.Log(postRet);
			JsonData jsonData = JsonMapper.ToObject(postRet);
			rmd.setRc(int.Parse(jsonData["rc"].ToString()));
			rmd.setMsg(jsonData["msg"].ToString());
			rmd.setData(jsonData["data"]);
		}catch (Exception e){
			rmd = new RMD ();
		}
		return rmd;
	}

	/// <summary>
	/// Coroutine: yield return suspends it until the POST finishes. Reset runs first, so a network
	/// error, which is only logged, leaves ret at -1.
	/// </summary>
	public IEnumerator getAds(){
		Reset();
		Hashtable data = new Hashtable();
		data["ServerVersion"] = "1";
		data["AppVersion"] = "1";
		data["ApiLevel"] = "16";
		data["PackageName"] = "com.gun.strike.blood.killer.wlt";
		data["Language"] = Application.systemLanguage;
		data["Platform"] = "Android";
		// Reports the id from the last parsed XML so the server can compare it with its current
		// list.
		data["AdsWLVersion"] = "" + gameWLManager.id;
		data["Test"] = "" + bTest;
		String str_params = JsonMapper.ToJson(data);
		byte[] post_data = System.Text.Encoding.UTF8.GetBytes(str_params);
		WWW www_instance = new WWW(Server, post_data);
		yield return www_instance;
		if(www_instance.error != null){
			Debug.Log(www_instance.error);
		}else{
			getAdsRet(www_instance.text);
		}
	}
	
	/// <summary>
	/// ret takes rc before the XML is handled, but any exception afterwards resets it. For example,
	/// rc 0 with malformed data ends with ret at -1.
	/// </summary>
	private void getAdsRet(string postRet){
		try{
			rmd = getRMD(postRet);
			Debug.Log(rmd.rc);
			Debug.Log(rmd.msg);
			Debug.Log(rmd.data);
			ret = rmd.rc;
			if(rmd.rc == 0) {
				String xmlstrResult = rmd.data.ToString(); 
				ParseAdsXml(xmlstrResult);
				FileManager fileManager = new FileManager();
				// Saving comes after parsing, so XML that fails to parse throws first and never
				// overwrites the stored file.
				fileManager.SaveNativeFile(Encoding.Default.GetBytes(xmlstrResult), fileManager.PathForFile("WL.wat"));
				// Reached only when parsing and saving both succeeded.
				GameBtnManager.gameBtnManager.DownloadImg();
			}
		}catch (Exception e){
			Reset();
		}
	}

	public void ParseAdsXml (String text) {
		XmlDocument doc = new XmlDocument() ;
		// With no resolver, external DTDs and entities referenced by the text are not fetched.
		doc.XmlResolver = null;
		doc.LoadXml(text) ;
		// The root element must be named game; otherwise gameNode is null, the next line throws,
		// and the caller's catch handles it.
		XmlNode gameNode = doc.SelectSingleNode("game");
		XmlNodeList childNodes = gameNode.ChildNodes;
		foreach(XmlNode childNode in childNodes) {
			if("id".Equals(childNode.Name)) {
				Debug.Log(childNode.InnerText);
				// Not wrapped in a try, so a non-numeric id stops the whole parse, while children
				// read before it stay applied.
				gameWLManager.id = int.Parse(childNode.InnerText) ;
			}else if("MenuShowPos".Equals(childNode.Name)) {
				try{
					// Expects "x,y". For example, "120, 45" gives x=120 and y=45; values after the
					// second are ignored, and if y is invalid, x is kept and the error is
					// swallowed.
					String[] menuArray = childNode.InnerText.Split(',');
					for(int i=0;i<menuArray.Length;i++){
						if(i==0){
							gameWLManager.menuShowPos.x = int.Parse(menuArray[i].Trim()); 
						}else if(i==1){
							gameWLManager.menuShowPos.y = int.Parse(menuArray[i].Trim()); 							
						}
					}
					Debug.Log(gameWLManager.menuShowPos);
				}catch(Exception e){
				}
			}else if("StoreShowPos".Equals(childNode.Name)) {
				try{
					String[] storeArray = childNode.InnerText.Split(',');
					for(int i=0;i<storeArray.Length;i++){
						if(i==0){
							gameWLManager.storeShowPos.x = int.Parse(storeArray[i].Trim()); 
						}else if(i==1){
							gameWLManager.storeShowPos.y = int.Parse(storeArray[i].Trim()); 							
						}
					}
					Debug.Log(gameWLManager.storeShowPos);
				}catch(Exception e){
				}
			}else if("PlayShowPos".Equals(childNode.Name)) {
				try{
					String[] playArray = childNode.InnerText.Split(',');
					for(int i=0;i<playArray.Length;i++){
						if(i==0){
							gameWLManager.playShowPos.x = int.Parse(playArray[i].Trim()); 
						}else if(i==1){
							gameWLManager.playShowPos.y = int.Parse(playArray[i].Trim()); 							
						}
					}
					Debug.Log(gameWLManager.playShowPos);
				}catch(Exception e){
				}
			}else if("ExitShowPos".Equals(childNode.Name)) {
				try{
					String[] exitArray = childNode.InnerText.Split(',');
					for(int i=0;i<exitArray.Length;i++){
						if(i==0){
							gameWLManager.exitShowPos.x = int.Parse(exitArray[i].Trim()); 
						}else if(i==1){
							gameWLManager.exitShowPos.y = int.Parse(exitArray[i].Trim()); 							
						}
					}
					Debug.Log(gameWLManager.exitShowPos);
				}catch(Exception e){
				}
			}else if("ads".Equals(childNode.Name)) {
				// Children of ads that are not named ad are skipped. Each ad becomes one GameWL,
				// and a field with an unparsable value keeps its default.
				foreach(XmlNode adNode in childNode) {
					if("ad".Equals(adNode.Name)) {
						GameWL gameWL = new GameWL();
						foreach(XmlNode gameWLChildNode in adNode) {
							if("adtype".Equals(gameWLChildNode.Name)) {
								try{
									gameWL.adtype = int.Parse(gameWLChildNode.InnerText);
									Debug.Log(gameWL.adtype);
								}catch(Exception e){
								}
							}else if("name".Equals(gameWLChildNode.Name)) {
								gameWL.name = gameWLChildNode.InnerText;
								Debug.Log(gameWL.name);
							}else if("package".Equals(gameWLChildNode.Name)) {
								gameWL.package = gameWLChildNode.InnerText;
								Debug.Log(gameWL.package);
							}else if("img".Equals(gameWLChildNode.Name)) {
								gameWL.img = gameWLChildNode.InnerText;
								Debug.Log(gameWL.img);
							}else if("filename".Equals(gameWLChildNode.Name)) {
								gameWL.filename = gameWLChildNode.InnerText;
								Debug.Log(gameWL.filename);
							}else if("MenuShow".Equals(gameWLChildNode.Name)) {
								try{
									// bool.Parse accepts only true or false in any letter case, so
									// "1" throws and is ignored.
									gameWL.bMenuShow = bool.Parse(gameWLChildNode.InnerText);
									Debug.Log(gameWL.bMenuShow);
								}catch(Exception e){
								}
							}else if("StoreShow".Equals(gameWLChildNode.Name)) {
								try{
									gameWL.bStoreShow = bool.Parse(gameWLChildNode.InnerText);
									Debug.Log(gameWL.bStoreShow);
								}catch(Exception e){
								}
							}else if("PlayShow".Equals(gameWLChildNode.Name)) {
								try{
									gameWL.bPlayShow = bool.Parse(gameWLChildNode.InnerText);
									Debug.Log(gameWL.bPlayShow);
								}catch(Exception e){
								}
							}else if("ExitShow".Equals(gameWLChildNode.Name)) {
								try{
									gameWL.bExitShow = bool.Parse(gameWLChildNode.InnerText);
									Debug.Log(gameWL.bExitShow);
								}catch(Exception e){
								}
							}else if("showinterval".Equals(gameWLChildNode.Name)) {
								try{
									gameWL.showinterval = int.Parse(gameWLChildNode.InnerText);
									Debug.Log(gameWL.showinterval);
								}catch(Exception e){
								}
							}else if("showcount".Equals(gameWLChildNode.Name)) {
								try{
									gameWL.showcount = int.Parse(gameWLChildNode.InnerText);
									Debug.Log(gameWL.showcount);
								}catch(Exception e){
								}
							}
						}
						// Added even if none of its children matched a known name.
						gameWLManager.addGameWL(gameWL);
					}
				}
			}
		}
	}
}
