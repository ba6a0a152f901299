using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// All tests that touch AdsWL's static fields stand in this one class, so they never run in parallel.
public class AdsWLTests {

	private string dir = Directory.CreateTempSubdirectory().FullName;

	public AdsWLTests(){
		AdsWL.ret = -1;
		AdsWL.rmd = null;
		AdsWL.gameWLManager = new GameWLManager();
		AdsWL.bUpdateImageToBtn = false;
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
	}

	private static string Ad(string name, string img, string menuShow, string showcount){
		return "<ad><adtype>2</adtype><name>" + name + "</name><package>com.example." + name + "</package><img>" + img + "</img><filename>" + name + ".png</filename>"
			+ "<MenuShow>" + menuShow + "</MenuShow><StoreShow>true</StoreShow><PlayShow>false</PlayShow><ExitShow>true</ExitShow><showinterval>30</showinterval><showcount>" + showcount + "</showcount></ad>";
	}

	private static string Xml(string menuShowPos, string ads){
		return "<game><id>7</id><MenuShowPos>" + menuShowPos + "</MenuShowPos><StoreShowPos>3,4</StoreShowPos><PlayShowPos>5,6</PlayShowPos><ExitShowPos>8,9</ExitShowPos><ads>" + ads + "</ads></game>";
	}

	private static int FreePort(){
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	[Fact]
	public void ParseFillsEveryValue(){
		new AdsWL().ParseWeaponsXml(Xml("1,2", Ad("one", "http://a/one.png", "true", "4") + Ad("two", "http://a/two.png", "false", "6")));
		GameWLManager manager = AdsWL.gameWLManager;
		Assert.Equal(7, manager.id);
		Assert.Equal(new float[]{1, 2, 3, 4, 5, 6, 8, 9}, new float[]{manager.menuShowPos.x, manager.menuShowPos.y, manager.storeShowPos.x, manager.storeShowPos.y,
			manager.playShowPos.x, manager.playShowPos.y, manager.exitShowPos.x, manager.exitShowPos.y});
		Assert.Equal(2, manager.gameWLs.Count);
		GameWL one = manager.gameWLs[0];
		Assert.Equal(new object[]{2, "one", "com.example.one", "http://a/one.png", "one.png", true, true, false, true, 30, 4},
			new object[]{one.adtype, one.name, one.package, one.img, one.filename, one.bMenuShow, one.bStoreShow, one.bPlayShow, one.bExitShow, one.showinterval, one.showcount});
		Assert.Equal("two", manager.gameWLs[1].name);
		Assert.False(manager.gameWLs[1].bMenuShow);
		Assert.Equal(6, manager.gameWLs[1].showcount);
	}

	[Fact]
	public void ParseSkipsBadValuesAndReadsTheRest(){
		AdsWL.gameWLManager.menuShowPos.y = 9;
		new AdsWL().ParseWeaponsXml(Xml("7,up", Ad("one", "http://a/one.png", "yes", "many")));
		GameWLManager manager = AdsWL.gameWLManager;
		Assert.Equal(7, manager.menuShowPos.x);
		Assert.Equal(9, manager.menuShowPos.y);
		Assert.Equal(3, manager.storeShowPos.x);
		GameWL one = Assert.Single(manager.gameWLs);
		Assert.False(one.bMenuShow);
		Assert.Equal(0, one.showcount);
		Assert.Equal(30, one.showinterval);
	}

	[Fact]
	public void StartFetchesTheAdsAndTheirImages(){
		int port = FreePort();
		string host = "http://127.0.0.1:" + port + "/";
		string xml = Xml("1,2", Ad("one", host + "a.png", "true", "4") + Ad("two", host + "b.png", "true", "4"));
		File.WriteAllText(Path.Combine(dir, "wl.xml"), xml);
		File.WriteAllBytes(Path.Combine(dir, "a.png"), new byte[]{1, 2, 3});
		File.WriteAllBytes(Path.Combine(dir, "b.png"), new byte[]{4, 5});
		using(HttpListener server = AdServer.Serve(dir, port)){
			AdsWL.Server = host;
			new GameObject().AddComponent<GameBtnManager>();
		}
		Assert.Equal(0, AdsWL.ret);
		Assert.Equal(2, AdsWL.gameWLManager.gameWLs.Count);
		Assert.Equal(8, AdsWL.gameWLManager.exitShowPos.x);
		Assert.Equal(xml, File.ReadAllText(Path.Combine(Application.persistentDataPath, "WL.wat")));
		Assert.Equal(new byte[]{1, 2, 3}, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "one.png")));
		Assert.Equal(new byte[]{4, 5}, File.ReadAllBytes(Path.Combine(Application.persistentDataPath, "two.png")));
		Assert.True(AdsWL.bUpdateImageToBtn);
	}

	[Fact]
	public void FetchFailuresAddNothing(){
		int port = FreePort();
		AdsWL.Server = "http://127.0.0.1:" + port + "/";
		using(HttpListener server = AdServer.Serve(dir, port)){
			new GameObject().AddComponent<GameBtnManager>();
		}
		Assert.Equal(1, AdsWL.ret);
		Assert.Empty(AdsWL.gameWLManager.gameWLs);
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "WL.wat")));

		new GameObject().AddComponent<GameBtnManager>();
		Assert.Equal(-1, AdsWL.ret);
		Assert.Empty(AdsWL.gameWLManager.gameWLs);
	}
}
