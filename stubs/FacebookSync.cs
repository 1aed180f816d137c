// Stands in for the game's server sync: each request is logged and kept, none is sent.
using System.Collections.Generic;
using UnityEngine;

public enum SYNC_KIND
{
	SYNC_LOAD_QUESTALL,
	SYNC_SAVE_QUESTALL
}

public static class FacebookSync
{
	public static List<SYNC_KIND> requests = new List<SYNC_KIND>();

	public static void RequestMessage(SYNC_KIND kind)
	{
		Debug.Log("FacebookSync.RequestMessage " + kind);
		requests.Add(kind);
	}
}
