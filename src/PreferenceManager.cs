/*
 * Reads and writes the player's saved progress as PlayerPrefs keys. Each unlocked level and each
 * bought item has its own numbered key holding 1. Other keys hold the equipped item, coins, cash,
 * tutorial flags and launch flags. Getters without an explicit default read 0, so fresh progress
 * reads as locked, unbought and with no tutorial done.
 */
using UnityEngine;

public static class PreferenceManager
{
	public static void setLevelUnlocked(int level)
	{
		PlayerPrefs.SetInt("LevelUnlocked" + level, 1);
	}

	public static bool isLevelUnlocked(int level)
	{
		// Any stored value other than 1, or no key at all, counts as locked.
		return PlayerPrefs.GetInt("LevelUnlocked" + level) == 1;
	}

	public static void setitemBought(int item)
	{
		PlayerPrefs.SetInt("ItemBought" + item, 1);
	}

	public static bool isItemBought(int item)
	{
		return PlayerPrefs.GetInt("ItemBought" + item) == 1;
	}

	public static int getItemEquipped()
	{
		// With no key this returns 0, which matches no item, since items are numbered from 1.
		return PlayerPrefs.GetInt("ItemEquipped");
	}

	public static void setItemEquipped(int item)
	{
		PlayerPrefs.SetInt("ItemEquipped", item);
	}

	public static int getXP_LEVEL()
	{
		int xpIntoLevel = 0, xpForLevel = 0;
		// Returns only the level and discards the two counts.
		return getXP_LEVEL(ref xpIntoLevel, ref xpForLevel);
	}

	// Level 1 starts at 0 XP, and each level takes 100 times its number to pass.
	public static int getXP_LEVEL(ref int xpIntoLevel, ref int xpForLevel)
	{
		// For example, 130 XP passes level 1 (130 ≥ 100) and leaves 30. Then 30 < 200 stops the
		// loop, giving level 2 with 30 of 200.
		int level = 1;
		xpIntoLevel = PlayerPrefs.GetInt("XP");
		while (xpIntoLevel >= 100 * level)
		{
			xpIntoLevel -= 100 * level;
			level++;
		}
		xpForLevel = 100 * level;
		return level;
	}

	public static int getPlayerCoins()
	{
		return PlayerPrefs.GetInt("Coins");
	}

	public static int getPlayerCash()
	{
		return PlayerPrefs.GetInt("Cash");
	}

	public static int getMovementtutorial()
	{
		return PlayerPrefs.GetInt("MovementTutorial");
	}

	public static int getFighttutorial()
	{
		return PlayerPrefs.GetInt("FightTutorial");
	}

	public static int GetFireExtinguisherTutorial()
	{
		return PlayerPrefs.GetInt("FireExtinguisherTutorial");
	}

	public static int getcarttutorial()
	{
		return PlayerPrefs.GetInt("CartTutorial");
	}

	public static int getSuperMovetutorial()
	{
		return PlayerPrefs.GetInt("SuperMoveTutorial");
	}

	public static bool isFirstLaunch()
	{
		// Defaults to 1, so a launch counts as first until setFirstLaunch stores 0.
		return PlayerPrefs.GetInt("FirstLaunch", 1) == 1;
	}

	public static void setFirstLaunch()
	{
		PlayerPrefs.SetInt("FirstLaunch", 0);
	}

	public static int getEscapeLevel()
	{
		// Defaults to level 1 when nothing is stored.
		return PlayerPrefs.GetInt("EscapeLevel", 1);
	}

	public static bool AdsRemoved
	{
		get { return PlayerPrefs.GetInt("AdsRemoved") == 1; }
		set { PlayerPrefs.SetInt("AdsRemoved", value ? 1 : 0); }
	}

	public static bool HasRatedUs
	{
		get { return PlayerPrefs.GetInt("HasRatedUs") == 1; }
		set { PlayerPrefs.SetInt("HasRatedUs", value ? 1 : 0); }
	}
}
