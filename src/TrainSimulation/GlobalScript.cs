/*
 * Stores the current and highest level in PlayerPrefs under fixed keys. The getters return 0
 * before anything is saved, and the static levelNo field is separate from these.
 */
using UnityEngine;

namespace TrainSimulation
{
	public static class GlobalScript 
	{
		public static int currentEnvironmentPrefabNum;
		
		public static int levelNo = 0;

		public static int getLevelNo()
		{
			return PlayerPrefs.GetInt("LevelNo");
		}

		public static void setLevelNo(int levelNo)
		{
			PlayerPrefs.SetInt("LevelNo", levelNo);
		}

		public static int getMaxLevel()
		{
			return PlayerPrefs.GetInt("MaxLevel");
		}

		public static void setMaxLevel(int levelNumber)
		{
			PlayerPrefs.SetInt("MaxLevel", levelNumber);
		}
	}
}
