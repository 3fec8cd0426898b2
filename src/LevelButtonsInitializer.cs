using UnityEngine;

// The level screen: a page of buttons a chapter, ten levels a page, each button with its lock.
public class LevelButtonsInitializer : MonoBehaviour
{
	public GameObject[] chapters;
	public GameObject[] levelLocks;

	public void refreshLevels()
	{
		for (int i = 0; i < levelLocks.Length; i++)
			levelLocks[i].SetActive(!PreferenceManager.isLevelUnlocked(i + 1));
	}

	public void Chapter1Call()
	{
		ShowChapter(0);
	}

	public void Chapter2Call()
	{
		ShowChapter(1);
	}

	public void Chapter3Call()
	{
		ShowChapter(2);
	}

	void ShowChapter(int chapter)
	{
		for (int i = 0; i < chapters.Length; i++)
			chapters[i].SetActive(i == chapter);
	}
}
