/*
 * Swaps the object's local position with the stored one on each toggle, so two toggles restore it.
 */
using UnityEngine;

public class Controller3DExample1 : MonoBehaviour
{
	public Vector3 otherPosition;

	public void togglePosition()
	{
		Vector3 position = transform.localPosition;
		transform.localPosition = otherPosition;
		otherPosition = position;
	}
}
