/*
 * Holds one shared instance of T per type, loaded on first use of Data from a file named after T's
 * full name, so Root uses Data.Root.json.
 */
using System;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace PriveLio
{
	// The shipped data file is read until a save file exists under Application.persistentDataPath; saves go only there.
	public class DataContainer<T> where T : class
	{
		/// <summary>
		/// IncludeFields is needed because the data classes use public fields, not properties.
		/// </summary>
		static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		static T data;

		public static T Data
		{
			get
			{
				if (data == null)
					Load();
				return data;
			}
		}

		static string SavePath
		{
			get { return Path.Combine(Application.persistentDataPath, typeof(T).FullName + ".json"); }
		}

		public static void Load()
		{
			string path = File.Exists(SavePath) ? SavePath : Path.Combine(AppContext.BaseDirectory, typeof(T).FullName + ".json");
			// Replaces the instance, so objects taken from Data before a reload are no longer what
			// Save writes.
			data = JsonSerializer.Deserialize<T>(File.ReadAllText(path), options);
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(SavePath, JsonSerializer.Serialize(data, options));
		}
	}
}
