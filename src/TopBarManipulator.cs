/*
 * Shows exactly one of the two top bars, either the menu bar or the rest bar.
 */
using UnityEngine;

public class TopBarManipulator : MonoBehaviour
{
	public GameObject menuBar;
	public GameObject restBar;

	public void SetRestScreenBar()
	{
		SetMenuScreenBar(false);
	}

	public void SetMenuScreenBar(bool show)
	{
		menuBar.SetActive(show);
		restBar.SetActive(!show);
	}
}
