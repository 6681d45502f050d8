// Stand-in for the AudioController audio plug-in: keeps the current music and the category volumes and prints what would be heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class AudioController {
	public static Dictionary<string, int> assoc = new Dictionary<string, int>();
	static readonly Dictionary<string, float> volumes = new Dictionary<string, float>();
	static string music;

	public static void PlayMusic(string name) {
		music = name;
		Console.WriteLine("music: " + name);
	}

	public static void StopMusic() {
		music = null;
	}

	/// <summary>
	/// Does nothing in this stub, while the plug-in pauses the current music.
	/// </summary>
	public static void PauseMusic(float fadeOut) {
	}

	public static string GetCurrentMusicName() {
		return music;
	}

	public static AudioObject Play(string name) {
		Console.WriteLine("sound: " + name);
		GameObject go = new GameObject(name);
		go.AddComponent<AudioSource>();
		AudioObject sound = go.AddComponent<AudioObject>();
		UnityEngine.Object.Destroy(go);
		return sound;
	}

	/// <summary>
	/// Stops nothing here; the plug-in stops the named sound.
	/// </summary>
	public static void Stop(string name) {
	}

	public static void SetCategoryVolume(string category, float volume, float fadeTime = 0, ActiveState state = ActiveState.Generic) {
		volumes[category] = volume;
		Console.WriteLine("volume: " + category + " " + volume.ToString(CultureInfo.InvariantCulture));
	}

	public static float GetCategoryVolume(string category) {
		float v;
		return volumes.TryGetValue(category, out v) ? v : 1;
	}
}

public class AudioObject : MonoBehaviour {
}
