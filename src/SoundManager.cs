/*
 * Plays spoken descriptions of categories and plants. It uses per-language MP3 files once they are
 * downloaded, and the TTS wrapper until then. Init must run after the language is chosen, because
 * it builds the remote and local folders from the current language. DownloadSounds then fetches
 * one file per category and plant, one after another, and records completion under a per-language
 * PlayerPrefs key. Awake publishes the singleton and starts TTS.
 */
using UnityEngine;

using System.IO;
using System.Collections.Generic;

[RequireComponent (typeof(AudioSource))]
public class SoundManager : MonoBehaviour {

	public string soundsUrl = "http://www3.garden.example/";
	private string currentAudio=string.Empty;

	private string downloadPath;
	private string localPath;
	private string localLocalePath;

	private List<string> filesToDownload;
	private int currentDownload=0;
	
	/// <summary>
	/// Format for the PlayerPrefs key, filled with the language code. Only the key's presence is
	/// checked.
	/// </summary>
	private const string Downloaded = "Sounds {0} downloaded";
	
	public delegate void SoundsDownloadHandler();
	public event SoundsDownloadHandler OnSoundsDownloaded;
	
	public delegate void SoundsDownloadProgressHandler(float progress);
	public event SoundsDownloadProgressHandler OnSoundsDownloadProgress;
	
	private static SoundManager instance;
	public static SoundManager Instance{
		get{return instance;}
	}
	
	public bool SoundsDownloaded {
		get { return PlayerPrefs.HasKey(string.Format(Downloaded,LocaleManager.CurrentLanguage)); }
	}
	
	void Awake () {
		instance = this;
		TTS.OnError += OnTTSError;
		TTS.Init();
	}

	void OnDestroy () {
		TTS.OnError -= OnTTSError;
	}

	void OnTTSError(TTS.Error message){
		Debug.Log(message);
	}
	
	public void Init() {
		downloadPath = soundsUrl+Config.Path("sounds")+LocaleManager.CurrentLanguage+"/";
		localPath = Config.DataPath +"/"+Config.Path("sounds");
		localPath = localPath.Replace("file://",string.Empty);
		localLocalePath = localPath+LocaleManager.CurrentLanguage+"/";
	}
	
	public void DownloadSounds(){
		bool downloaded = SoundsDownloaded;
		bool exists = Directory.Exists(localPath) && Directory.Exists(localLocalePath) && Directory.GetFiles(localLocalePath).Length>0;
		// Downloads again when the flag is missing, or when it is set but the folder is missing or
		// empty. The flag is deleted first so an interrupted run never counts as finished.
		if(!downloaded || (downloaded && !exists)){
			PlayerPrefs.DeleteKey(string.Format(Downloaded,LocaleManager.CurrentLanguage));
			if(!Directory.Exists(localPath)) Directory.CreateDirectory (localPath);
			if(!Directory.Exists(localLocalePath)) Directory.CreateDirectory (localLocalePath);
			
			filesToDownload = new List<string>();
			
			foreach(Category c in DataManager.Instance.Categories){
				// Each file is named after the item's Id plus .mp3, matching the paths that Speak
				// builds.
				filesToDownload.Add (c.Id+".mp3");
			}
			
			foreach(Plant p in DataManager.Instance.Plants){
				filesToDownload.Add (p.Id+".mp3");
			}
			currentDownload = 0;
			DownloadSound(currentDownload);
		} else {
			OnSoundsDownloaded();
		}
	}
	
	void DownloadSound(int index){
		FileDownload file = new FileDownload(downloadPath+filesToDownload[index],Download.PriorityType.Normal);
		file.OnFileCompleted += OnFileDownloadCompleted;
		file.Start();
	}
	
	void OnFileDownloadCompleted(FileDownload sender, byte[] bytes){
		// Downloads run one at a time and the next one starts only here, so currentDownload
		// indexes the file just received. With 40 files, finishing the 10th reports 10/40 = 0.25.
		// The flag is set only after the last file is written.
		CreateFile(localLocalePath+filesToDownload[currentDownload],bytes);
		currentDownload++;
		
		if(OnSoundsDownloadProgress!=null)
			OnSoundsDownloadProgress((float)currentDownload/filesToDownload.Count);
		
		if(currentDownload==filesToDownload.Count){
			PlayerPrefs.SetInt (string.Format(Downloaded,LocaleManager.CurrentLanguage),1);
			if(OnSoundsDownloaded!=null)
				OnSoundsDownloaded();
		} else {
			DownloadSound(currentDownload);
		}
	}
	
	private static void CreateFile(string path, byte[] bytes){
		FileStream stream = new FileStream( path, FileMode.Create); 
		stream.Write( bytes, 0, bytes.Length); 
		stream.Close(); 
	}
	
	//tts
	public bool IsSpeaking {
		get {return TTS.IsSpeaking || audio.isPlaying;}
	}
	
	public void Speak(Category category) {
		if(SoundsDownloaded){
			LoadAudio(localLocalePath+category.Id+".mp3");
			return;
		}
		TTS.Language = LocaleManager.CurrentLanguage;
		TTS.Speak(category.Description[LocaleManager.CurrentLanguage]);
	}
	
	public void Speak(Plant plant) {
		if(SoundsDownloaded){
			LoadAudio(localLocalePath+plant.Id+".mp3");
			return;
		}
		TTS.Language = LocaleManager.CurrentLanguage;
		TTS.Speak(plant.Description[LocaleManager.CurrentLanguage]);
	}
	
	// AUDIO
	
	void LoadAudio(string path){
		// Asking for the same path again replays the clip already assigned instead of loading it
		// again.
		if(currentAudio!=path){
			currentAudio= path;
				
			AudioDownload download = new AudioDownload("file://"+path,false,true, AudioType.MPEG);
			download.OnAudioCompleted+= OnAudioCompleted;
			download.Start();
		} else {
			OnAudioCompleted(null,audio.clip);
		}
	}
	
	void OnAudioCompleted(AudioDownload sender, AudioClip audioClip){
		audio.clip = audioClip;
		audio.Play();
	}
	
	public void Stop(){
		// Stops whichever source is active, TTS or the AudioSource, so either playback path can be
		// interrupted.
		if(TTS.IsSpeaking){
			TTS.Stop();
		}
		if(audio.isPlaying){
			audio.Stop();
		}
	}
	
	
}
