/*
 * Runs the IAP screen's cash page. onGetCash opens it and lets the menu take input again. Back
 * closes the page first, then slides the screen off.
 */
using UnityEngine;

public class IAPScreenManager : MonoBehaviour
{
	public GameObject cashPage;

	void onGetCash()
	{
		cashPage.SetActive(true);
		FindObjectOfType<MainMenu>().SetIgnoreInput(false);
	}

	// True while the IAP screen stays open.
	public bool onBACK()
	{
		if (cashPage.activeSelf)
		{
			cashPage.SetActive(false);
			return true;
		}
		GetComponent<AnimateTweenUsingPositionArray>().MoveToPostion(1, false);
		return false;
	}
}
