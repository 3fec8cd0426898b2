using System;
using System.Collections;
using UnityEngine;

// Slides a panel between its local positions; 0 is on screen, 1 off it.
public class AnimateTweenUsingPositionArray : MonoBehaviour
{
	public Vector3[] positions;
	public float moveTime = 0.5f;

	// atOnce places the panel without a tween; onComplete runs once it is there.
	public void MoveToPostion(int index, bool atOnce = false, float delay = 0f, Action onComplete = null)
	{
		StartCoroutine(Move(index, atOnce, delay, onComplete));
	}

	IEnumerator Move(int index, bool atOnce, float delay, Action onComplete)
	{
		if (delay > 0f)
			yield return new WaitForSeconds(delay);
		LeanTween.moveLocal(gameObject, positions[index], atOnce ? 0f : moveTime).setOnComplete(onComplete);
	}
}
