// Stand-in for the Unity engine, the host of these scripts: no registry serves it.
// Only the members that the project calls; coroutines run through at once, with no frames.
using System;
using System.Collections;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine {

	public enum SystemLanguage { English }

	public static class Application {
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string persistentDataPath = Environment.CurrentDirectory;
	}

	public static class Debug {
		public static void Log(object message){
			Console.WriteLine(message);
		}
	}

	public struct Vector2 {
		public float x;
		public float y;

		public override string ToString(){
			return "(" + x + ", " + y + ")";
		}
	}

	public class MonoBehaviour {
		public void StartCoroutine(IEnumerator routine){
			// Runs the routine to its end within this call, unlike Unity, which resumes it once
			// per frame.
			while(routine.MoveNext()){
				if(routine.Current is IEnumerator){
					StartCoroutine((IEnumerator)routine.Current);
				}
			}
		}
	}

	public class GameObject {
		public T AddComponent<T>() where T : MonoBehaviour, new() {
			T component = new T();
			// Start runs here inside AddComponent; Unity defers it to before the first frame.
			foreach(string name in new string[]{"Awake", "Start"}){
				typeof(T).GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
			}
			return component;
		}
	}

	public class WWW {
		private static HttpClient client = new HttpClient();

		public string error = null;
		public string text = null;
		public byte[] bytes = null;

		public WWW(string url) : this(url, null){
		}

		public WWW(string url, byte[] postData){
			try{
				HttpResponseMessage response = postData == null ? client.GetAsync(url).Result : client.PostAsync(url, new ByteArrayContent(postData)).Result;
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				text = Encoding.UTF8.GetString(bytes);
				if(!response.IsSuccessStatusCode){
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}catch(Exception e){
				error = e.GetBaseException().Message;
			}
		}
	}
}
