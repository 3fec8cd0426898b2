using UnityEngine;

public static class Constants
{
	public enum Android_Scene { MENU, GAMEPLAY }
	public enum GAME_MODE { STORYMODE, RIOT }

	public static int level;
	public static bool OnNextPressed;
	public static int Selected_Level;
	public static string IAPEventFlowString = "";
	public static Android_Scene Current_Scene;
	public static GAME_MODE SelectedGameMode = GAME_MODE.STORYMODE;

	// Kept in PlayerPrefs, so it stays cleared once the menu has read it.
	public static bool isFirstGameLaunch
	{
		get { return PlayerPrefs.GetInt("FirstGameLaunch", 1) == 1; }
		set { PlayerPrefs.SetInt("FirstGameLaunch", value ? 1 : 0); }
	}

	// The per-play values go back to their defaults.
	public static void reset()
	{
		Selected_Level = 0;
		IAPEventFlowString = "";
	}
}
