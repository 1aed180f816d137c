/*
 * A popup opens by loading its scene additively, finding the root object named after the popup and
 * calling its IPopupWnd's OnEnterPopup. ClosePopup calls OnLeavePopup, hides the root and hands
 * the result to the callback given at opening.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IHandlerBase
{
	void DoDataExchange();
}

public interface IPopupWnd
{
	void OnEnterPopup(object param);
	void OnLeavePopup();
}

public class Scene
{
	public static string lockText;

	static Dictionary<string, Action<object>> closeCallbacks = new Dictionary<string, Action<object>>();

	public static void OpenPopup(string name, object param, Action<object> onClose)
	{
		Application.LoadLevelAdditive(name);
		GameObject popup = GameObject.Find(name);
		// Stored before OnEnterPopup runs, so a popup that closes while entering still reaches its
		// callback.
		closeCallbacks[name] = onClose;
		Debug.Log("Scene.OpenPopup " + name);
		popup.GetComponent<IPopupWnd>().OnEnterPopup(param);
	}

	public static void ClosePopup(string name, object result)
	{
		GameObject popup = GameObject.Find(name);
		popup.GetComponent<IPopupWnd>().OnLeavePopup();
		popup.SetActive(false);
		Debug.Log("Scene.ClosePopup " + name + " with " + (result ?? "null"));
		if (closeCallbacks[name] != null)
			closeCallbacks[name](result);
	}

	public static void Lock(string text)
	{
		lockText = text;
		Debug.Log("Scene.Lock " + text);
	}

	public static void Unlock()
	{
		lockText = null;
		Debug.Log("Scene.Unlock");
	}
}
