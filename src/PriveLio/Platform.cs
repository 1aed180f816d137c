/*
 * Keeps the last recover point passed in and logs it.
 */
using UnityEngine;

namespace PriveLio
{
	public class Platform
	{
		public static string recoverPoint;

		public static void SetRecoverPoint(string point)
		{
			recoverPoint = point;
			Debug.Log("Platform.SetRecoverPoint " + point);
		}
	}
}
