/*
 * Counts items in the shared user record, an absent one as 0; Gain adds, saves all data, then
 * calls back, so 5 hints plus 3 saves 8.
 */
using System;
using System.Collections.Generic;

namespace PriveLio
{
	public class Wallet
	{
		public static int GetItemCount(string item)
		{
			int count;
			DataContainer<Data.Root>.Data.userdata.record.items.TryGetValue(item, out count);
			return count;
		}

		public static void Gain(string item, int count, Action callback)
		{
			Dictionary<string, int> items = DataContainer<Data.Root>.Data.userdata.record.items;
			items[item] = GetItemCount(item) + count;
			DataContainer<Data.Root>.Save();
			if (callback != null)
				callback();
		}
	}
}
