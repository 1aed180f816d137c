// Stands in for the game's sound: each sound played is logged and kept, none is heard.
using System.Collections.Generic;
using UnityEngine;

public static class BMSoundHelper
{
	public static List<string> played = new List<string>();

	public static void Play(string name, bool loop, float volume)
	{
		Debug.Log("BMSoundHelper.Play " + name);
		played.Add(name);
	}
}
