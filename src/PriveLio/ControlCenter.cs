/*
 * A message is a set of string fields; using one logs its idx and credits the item only when item
 * is non-empty and amount parses, so "3" counts but "abc" does not.
 */
using UnityEngine;

namespace PriveLio
{
	public class ControlCenter
	{
		public class Msg
		{
			public string idx;
			public string item;
			public string amount;
			public string desc;
			public string url;
		}

		public static void UseMessage(Msg msg)
		{
			int amount;
			Debug.Log("ControlCenter.UseMessage " + msg.idx);
			if (!string.IsNullOrEmpty(msg.item) && int.TryParse(msg.amount, out amount))
				Wallet.Gain(msg.item, amount, null);
		}
	}
}
