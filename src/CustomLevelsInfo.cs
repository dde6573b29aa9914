using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;

public class CustomLevelsInfo : MonoBehaviour
{
	public static CustomLevelsInfo instance;

	public int currentScreen;
    public int numberOfCustomLevels;

	public AudioSource compAudio;

	List<string> customLevelList;
	List<string> customLevelListWithFullPath;

	string pathGame;

	void Awake ()
	{
		instance = this;
	}

	public void StartLoadingLevels()
    {
		customLevelList = new List<string>();
		customLevelListWithFullPath = new List<string>();

		LoadLevels();
    }

	public void Initialize()
    {
		CustomScreen.Instance.SetScreens(customLevelList.Count);
    }

	void LoadLevels ()
    {
		#if UNITY_STANDALONE

        if (Overlord.Instance.isDesktop)
        {
			string pathMyDocs = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "rebel rabbit");
			pathGame = System.IO.Path.Combine(pathMyDocs, "64.0");

			if (Directory.Exists(pathGame))
			{
				foreach (var currentFile in Directory.GetFiles(pathGame, "*.json"))
				{
					customLevelList.Add(Path.GetFileNameWithoutExtension(currentFile));
					customLevelListWithFullPath.Add(currentFile);
				}
			}
        }
        #endif
	}

	IEnumerator WaitForSongLoading()
    {
		WWW audioLoader = new WWW("file:///" + pathGame + "\\song.ogg");
        while(!audioLoader.isDone)
        {
			Debug.Log(audioLoader.progress);
            yield return null;
        }

		compAudio.clip = audioLoader.GetAudioClipCompressed(false);
		compAudio.Play();
    }

	IEnumerator WaitForMP3SongLoading()
    {
		WWW audioLoader = new WWW("file:///" + pathGame + "\\song.mp3");
        while(!audioLoader.isDone)
        {
			Debug.Log(audioLoader.progress);
            yield return null;
        }

		#if UNITY_STANDALONE
		if (Overlord.Instance.isDesktop)
			compAudio.clip = NAudioPlayer.FromMp3Data(audioLoader.bytes);
		else
			compAudio.clip = audioLoader.GetAudioClipCompressed(false);
		#endif

		
		compAudio.Play();
    }

    void Update ()
	{
		
	}

	public string GetCustomLevelName (int index)
	{
		return customLevelList[index];
	}

	public string GetCustomLevelNameWithFullPath (int index)
	{
		return customLevelListWithFullPath[index];
	}
}
