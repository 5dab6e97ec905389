/*
 * Static wrapper over a native Android text-to-speech object, reached through Unity's JNI classes.
 * Init creates a GameObject named TTS holding the single component and passes its name and three
 * method names to the native object, which reports back through OnTTSInit, OnTTSError and
 * OnSynthesized; these raise the static events. In the editor and on other platforms the calls do
 * nothing, and the getters return null, an empty string or false.
 */
using System;
using UnityEngine;

public class TTS : MonoBehaviour {
	
	public static event Action OnInit;
	public static event Action<Error> OnError;
	public static event Action<string> OnSynthesizedToFile;
	
	public enum Error {
		INITIALIZATION_ERROR,
		NOT_INITED,
		LANG_NOT_SUPPORTED
	}
	
	private static TTS instance;
	private AndroidJavaObject nativeTts;
	
	
	public static string[] AvailableLanguages{
		get{
			if(instance != null){
				if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
					// The native side returns one comma-separated string, which is split into
					// separate entries here.
					string available = instance.nativeTts.Call<string>("getAvailableLanguages");
					return available.Split(',');
				} else {
					return null;
				}
			} else {
				Debug.LogError("TTS not inited");
				return null;
			}
		}
	}
	
	public static string Language{
		get{
			if(instance != null){
				if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
					return instance.nativeTts.Call<string>("getLanguage");
				} else {
					return string.Empty;
				}
			} else {
				Debug.LogError("TTS not inited");
				return string.Empty;
			}
		}
		set{
			// The platform is checked before instance, so outside Android no error is logged.
			if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
				if(instance != null){
					instance.nativeTts.Call("setLanguage", value);
				} else {
					Debug.LogError("TTS not inited");
				}
			}
		}
	}
	
	public static bool IsSpeaking{
		get{
			if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
				if(instance != null){
					return instance.nativeTts.Call<bool>("isSpeaking");
				} else {
					Debug.LogError("TTS not inited");
					return false;
				}
			} else {
				return false;
			}
		}
	}
	
	public static void Init(){
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
			GameObject ttsGO = new GameObject("TTS");
			instance = ttsGO.AddComponent<TTS>();
			
			// Attaches the calling thread to the Java VM before any Java object is created.
			AndroidJNI.AttachCurrentThread();
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject context = unity.GetStatic<AndroidJavaObject>("currentActivity");
			// The GameObject name and the three strings must match the callback methods below,
			// which are called by name on that object.
			instance.nativeTts = new AndroidJavaObject("com.calsazo.plugins.TTS",context,ttsGO.name,"OnTTSInit","OnTTSError","OnSynthesized");
		}
	}
	
	public static void Speak(string text){
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
			if(instance != null){
				instance.nativeTts.Call("speak", text);
			} else {
				Debug.LogError("TTS not inited");
			}
		}
	}
	
	public static void Stop(){
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
			if(instance != null){
				instance.nativeTts.Call("stop");
			} else {
				Debug.LogError("TTS not inited");
			}
		}
	}
	
	/// <summary>
	/// Unlike Speak and Stop, these four calls do not check instance, so Init must already have run
	/// on Android.
	/// </summary>
	public static void InstallData(){
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
			instance.nativeTts.Call("installData");
		}
	}
	
	public static void SetPitch(float pitch){
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
			instance.nativeTts.Call("setPitch",pitch);
		}
	}
	
	public static void SetSpeed(float speed){
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
			instance.nativeTts.Call("setSpeed",speed);
		}
	}
	
	public static void SynthesizeToFile(string text, string id, string path){
		if(!Application.isEditor && Application.platform == RuntimePlatform.Android) {
			instance.nativeTts.Call("synthesizeToFile", text, id, path);
		}
	}
	
	
	void OnTTSInit(){
		if(OnInit!=null){
			OnInit();
		}
	}
	
	void OnTTSError(string error){
		if(OnError != null){
			// Enum.Parse ignores case here, so the native text must match an Error name in any
			// casing. Any other text makes Parse throw.
			OnError((Error)System.Enum.Parse(typeof(Error), error, true ));
		}
	}
	
	void OnSynthesized(string id){
		if(OnSynthesizedToFile!=null){
			OnSynthesizedToFile(id);
		}
	}
	
}
