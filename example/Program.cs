/*
 * Command-line driver for one popup. The first argument names the popup. Arguments of the form
 * key=value choose the current package and build the parameter handed to OnEnterPopup, and every
 * other argument is a message name. After opening, it plays 5 seconds of frames, then sends each
 * message in order with another 5 seconds after each. At every step it prints the handler's
 * referenced objects, its public static fields, the hint count and any close result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using PriveLio;

// Does the host's part: opens the popup through Scene with the parameter built from the options,
// plays frames, sends each message, and prints the popup's state after each step.
class Program
{
	/// <summary>
	/// Set by the close callback given to Scene.OpenPopup and read by Print, so a close shows in
	/// the next printout.
	/// </summary>
	static bool closed;
	static object result;

	static void Main(string[] args)
	{
		if (args.Length == 0)
		{
			Console.WriteLine("usage: <Popup> [package=NAME] [quest=TITLE] [quests=TITLE,TITLE] [text=UNLOCK TEXT] [msg=JSON] [Message ...]");
			return;
		}
		string popup = args[0];
		// Saves land in this folder, and later runs read that save instead of the shipped data.
		Console.WriteLine("save file under " + Application.persistentDataPath);
		Data.Root root = DataContainer<Data.Root>.Data;
		root.currentPackage = root.packages[0];
		object param = null;
		List<string> messages = new List<string>();
		foreach (string arg in args.Skip(1))
		{
			// An argument without '=' gives eq -1, so key is null, value is the whole argument and
			// it falls through to messages; "quest=Clear Forest" gives key "quest" and value
			// "Clear Forest".
			int eq = arg.IndexOf('=');
			string key = eq > 0 ? arg.Substring(0, eq) : null;
			string value = arg.Substring(eq + 1);
			if (key == "package")
				root.currentPackage = Array.Find(root.packages, p => p.name == value);
			else if (key == "quest")
				param = popup == "QuestCompletePopup" ? new object[] { "self", FindQuest(value) } : FindQuest(value);
			else if (key == "quests")
				param = new object[] { "all", value.Split(',').Select(Widget).ToArray() };
			else if (key == "text")
				param = value;
			else if (key == "msg")
				param = JsonSerializer.Deserialize<ControlCenter.Msg>(value, new JsonSerializerOptions { IncludeFields = true });
			else
				messages.Add(arg);
		}

		Scene.OpenPopup(popup, param, r =>
		{
			closed = true;
			result = r;
		});
		MonoBehaviour handler = (MonoBehaviour)GameObject.Find(popup).GetComponent<IPopupWnd>();
		Time.Play(5f);
		Print(handler, "5 seconds after opening");
		foreach (string message in messages)
		{
			handler.gameObject.SendMessage(message);
			Time.Play(5f);
			Print(handler, "5 seconds after " + message);
		}
	}

	static Data.Quest FindQuest(string title)
	{
		return Array.Find(DataContainer<Data.Root>.Data.quests, q => q.title == title);
	}

	static QuestCompleteWidgetHandler Widget(string title)
	{
		QuestCompleteWidgetHandler widget = new GameObject("widget").AddComponent<QuestCompleteWidgetHandler>();
		widget.data = FindQuest(title);
		return widget;
	}

	static void Print(MonoBehaviour handler, string step)
	{
		Console.WriteLine("-- " + step);
		foreach (FieldInfo field in handler.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
		{
			UnityEngine.Object value = field.GetValue(handler) as UnityEngine.Object;
			if (value == null)
				continue;
			GameObject go = value as GameObject ?? ((Component)value).gameObject;
			string line = string.Format("  {0}: {1}, position {2}, scale {3}", field.Name, go.activeSelf ? "active" : "hidden", go.transform.localPosition, go.transform.localScale);
			if (value is tk2dTextMesh)
				line += ", text \"" + ((tk2dTextMesh)value).text + "\"";
			if (value is TextMesh)
				line += ", text \"" + ((TextMesh)value).text + "\"";
			Console.WriteLine(line);
		}
		foreach (FieldInfo field in handler.GetType().GetFields(BindingFlags.Static | BindingFlags.Public))
			Console.WriteLine("  " + field.Name + ": " + field.GetValue(null));
		Console.WriteLine("hints: " + Wallet.GetItemCount("hint"));
		if (closed)
			Console.WriteLine("closed with " + (result ?? "null"));
	}
}
