/*
 * Routes logs to Debug; Assert only logs an error when the condition fails and carries on.
 */
using UnityEngine;

namespace PriveLio.Diagnostics
{
	public class Debugger
	{
		public static void Log(string message)
		{
			Debug.Log(message);
		}

		public static void LogError(string message)
		{
			Debug.LogError(message);
		}

		public static void Assert(bool condition, string message)
		{
			if (!condition)
				Debug.LogError(message);
		}
	}
}
