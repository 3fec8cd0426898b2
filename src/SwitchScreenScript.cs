using UnityEngine;

// On the loading scene: loads the scene that the menu chose.
public class SwitchScreenScript : MonoBehaviour
{
	public static string Target;

	void Start()
	{
		Application.LoadLevel(Target);
	}
}
