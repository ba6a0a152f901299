// Stand-in for the ad server, an ad service that can't be had here: serves a folder on 127.0.0.1.
// A POST prints the posted body and answers the folder's wl.xml as {rc, msg, data}; a GET answers the named file.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

public class AdServer {

	// usage: AdServer FOLDER PORT
	public static void Main(string[] args){
		Serve(args[0], int.Parse(args[1]));
		Console.WriteLine("serving " + args[0] + " on http://127.0.0.1:" + args[1] + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public static HttpListener Serve(string folder, int port){
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		new Thread(() => {
			while(listener.IsListening){
				try{
					Answer(listener.GetContext(), folder);
				}catch(Exception e){
					Console.WriteLine(e.Message);
				}
			}
		}){ IsBackground = true }.Start();
		return listener;
	}

	private static void Answer(HttpListenerContext context, string folder){
		byte[] body = null;
		if("POST".Equals(context.Request.HttpMethod)){
			Console.WriteLine(new StreamReader(context.Request.InputStream).ReadToEnd());
			string wl = Path.Combine(folder, "wl.xml");
			body = Encoding.UTF8.GetBytes(File.Exists(wl) ? "{\"rc\":0,\"msg\":\"ok\",\"data\":" + JsonSerializer.Serialize(File.ReadAllText(wl)) + "}" : "{\"rc\":1,\"msg\":\"no ads\",\"data\":null}");
		}else{
			string file = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
			if(File.Exists(file)){
				body = File.ReadAllBytes(file);
			}else{
				context.Response.StatusCode = 404;
			}
		}
		if(body != null){
			context.Response.OutputStream.Write(body, 0, body.Length);
		}
		context.Response.Close();
	}
}
