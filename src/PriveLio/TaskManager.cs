/*
 * Runs an action after a delay, as a coroutine on one TaskManager object made on first use;
 * deactivating that object drops pending actions.
 */
using System;
using System.Collections;
using UnityEngine;

namespace PriveLio
{
	public class TaskManager : MonoBehaviour
	{
		static TaskManager instance;

		public static void DoSecondsAfter(Action action, float seconds)
		{
			if (instance == null)
				instance = new GameObject("TaskManager").AddComponent<TaskManager>();
			instance.StartCoroutine(coDoSecondsAfter(action, seconds));
		}

		static IEnumerator coDoSecondsAfter(Action action, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			action();
		}
	}
}
