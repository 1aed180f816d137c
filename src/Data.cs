/*
 * Shape of the game's single JSON data document, held and saved by DataContainer<Root>; each
 * SaveContext writes the whole Root, not just its own object.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using PriveLio;

namespace Data
{
	public class Root
	{
		public Package[] packages;
		public Quest[] quests;
		public UserData userdata;
		/// <summary>
		/// A runtime-only choice: it is not saved, and it is null after every Load until a caller
		/// sets it.
		/// </summary>
		[JsonIgnore]
		public Package currentPackage;

		/// <summary>
		/// Sums stars over all packages, so 3, 0 and 2 give 5; a package without a record throws.
		/// </summary>
		public int StarCount()
		{
			int count = 0;
			foreach (Package package in packages)
				count += package.record.stars;
			return count;
		}
	}

	public class Package
	{
		public string name;
		public string display;
		public string unLockTarget;
		public string unLockCondition;
		public string iap;
		public bool isRotateMode;
		public PackageRecord record;

		public void SaveContext()
		{
			DataContainer<Root>.Save();
		}
	}

	public class PackageRecord
	{
		public bool isLocked;
		public bool isNewUnlock;
		public int stars;
	}

	public class Quest
	{
		public string title;
		public string reward;
		public int rewardCount;
		public string action;
		public QuestRecord record;

		public void SaveContext()
		{
			DataContainer<Root>.Save();
		}
	}

	public class QuestRecord
	{
		public bool isRecive;
	}

	public class UserData
	{
		public UserRecord record;
	}

	public class UserRecord
	{
		public bool isRotateLocked;
		public Dictionary<string, int> items;
	}
}
