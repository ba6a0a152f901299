/*
 * xUnit tests of AdsWL's XML parsing, and of the whole fetch run end to end against AdServer on a
 * free loopback port. The constructor resets AdsWL's static fields and points persistentDataPath
 * at a new temp folder, so each test starts with an empty manager and no saved files.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Every test that touches AdsWL's static fields stands in this one class, so none run in parallel.
public class AdsWLTests {

	// the shipped stubs/ads/wl.xml: two ads whose images are served on port 8080
	private string xml = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "wl.xml"));
	/// <summary>
	/// The folder AdServer serves in the fetch tests.
	/// </summary>
	private string dir = Directory.CreateTempSubdirectory().FullName;

	public AdsWLTests(){
		AdsWL.ret = -1;
		AdsWL.rmd = null;
		AdsWL.gameWLManager = new GameWLManager();
		AdsWL.bUpdateImageToBtn = false;
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
	}

	private static string Fields(GameWL ad){
		return string.Join(",", ad.adtype, ad.name, ad.package, ad.img, ad.filename, ad.bMenuShow, ad.bStoreShow, ad.bPlayShow, ad.bExitShow, ad.showinterval, ad.showcount);
	}

	/// <summary>
	/// Binding port 0 lets the OS pick an unused loopback port, which is then freed for AdServer to
	/// bind.
	/// </summary>
	private static int FreePort(){
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	[Fact]
	public void ParseFillsEveryValue(){
		new AdsWL().ParseAdsXml(xml);
		GameWLManager manager = AdsWL.gameWLManager;
		Assert.Equal(3, manager.id);
		Assert.Equal("(10, 20)(30, 40)(50, 60)(70, 80)", "" + manager.menuShowPos + manager.storeShowPos + manager.playShowPos + manager.exitShowPos);
		Assert.Equal(2, manager.gameWLs.Count);
		Assert.Equal("1,First ad,com.example.first,http://127.0.0.1:8080/ad1.png,ad1.png,True,False,True,False,60,3", Fields(manager.gameWLs[0]));
		Assert.Equal("2,Second ad,com.example.second,http://127.0.0.1:8080/ad2.png,ad2.png,False,True,False,True,120,5", Fields(manager.gameWLs[1]));
	}

	[Fact]
	public void ParseSkipsBadValuesAndReadsTheRest(){
		// Seeded so the test can show that the unparsable "up" leaves y at 9 while the valid 7
		// still sets x.
		AdsWL.gameWLManager.menuShowPos.y = 9;
		// Three bad values: a menu position of "7,up", a showcount of "many" and a MenuShow of
		// "yes".
		new AdsWL().ParseAdsXml(xml.Replace("10,20", "7,up").Replace("<showcount>3", "<showcount>many").Replace("<MenuShow>true", "<MenuShow>yes"));
		GameWLManager manager = AdsWL.gameWLManager;
		Assert.Equal("(7, 9)(30, 40)", "" + manager.menuShowPos + manager.storeShowPos);
		// MenuShow stays False and showcount stays 0, the GameWL defaults, while every other field
		// still parses.
		Assert.Equal("1,First ad,com.example.first,http://127.0.0.1:8080/ad1.png,ad1.png,False,False,True,False,60,0", Fields(manager.gameWLs[0]));
		Assert.Equal(2, manager.gameWLs.Count);
	}

	[Fact]
	public void StartFetchesTheAdsAndTheirImages(){
		int port = FreePort();
		// Image URLs are rewritten to this test's port so the image downloads reach this server.
		File.WriteAllText(Path.Combine(dir, "wl.xml"), xml.Replace(":8080/", ":" + port + "/"));
		File.WriteAllBytes(Path.Combine(dir, "ad1.png"), new byte[]{1, 2, 3});
		File.WriteAllBytes(Path.Combine(dir, "ad2.png"), new byte[]{4, 5});
		AdsWL.Server = "http://127.0.0.1:" + port + "/";
		// Closing the server right after AddComponent works because the stub runs the whole fetch,
		// images included, before AddComponent returns.
		using(HttpListener server = AdServer.Serve(dir, port)){
			new GameObject().AddComponent<GameBtnManager>();
		}
		Assert.Equal(0, AdsWL.ret);
		Assert.Equal(2, AdsWL.gameWLManager.gameWLs.Count);
		Assert.Equal("(70, 80)", "" + AdsWL.gameWLManager.exitShowPos);
		string saved = Application.persistentDataPath;
		// The saved WL.wat must match the served XML exactly.
		Assert.Equal(File.ReadAllText(Path.Combine(dir, "wl.xml")), File.ReadAllText(Path.Combine(saved, "WL.wat")));
		Assert.Equal(new byte[]{1, 2, 3}, File.ReadAllBytes(Path.Combine(saved, "ad1.png")));
		Assert.Equal(new byte[]{4, 5}, File.ReadAllBytes(Path.Combine(saved, "ad2.png")));
		Assert.True(AdsWL.bUpdateImageToBtn);
	}

	[Fact]
	public void FetchFailuresAddNothing(){
		int port = FreePort();
		AdsWL.Server = "http://127.0.0.1:" + port + "/";
		// The folder has no wl.xml, so the server answers rc 1 with "no ads".
		using(HttpListener server = AdServer.Serve(dir, port)){
			new GameObject().AddComponent<GameBtnManager>();
		}
		Assert.Equal(1, AdsWL.ret);
		Assert.Empty(AdsWL.gameWLManager.gameWLs);
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "WL.wat")));

		// With the server closed the request itself fails, and ret is expected back at -1, the
		// value for no answer read.
		new GameObject().AddComponent<GameBtnManager>();
		Assert.Equal(-1, AdsWL.ret);
		Assert.Empty(AdsWL.gameWLManager.gameWLs);
	}
}
