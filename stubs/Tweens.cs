// Stand-ins for the LeanTween, 2D Toolkit and CameraFade assets. A tween puts the object at its end
// value at once, then calls its completion; the scroll area keeps its percent; the fade keeps its colour.
using System;
using UnityEngine;

public enum LeanTweenType { easeOutBack }

public class LTDescr
{
	public LTDescr setEase(LeanTweenType ease)
	{
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		if (onComplete != null)
			onComplete();
		return this;
	}
}

public static class LeanTween
{
	public static LTDescr rotateZ(GameObject target, float to, float time)
	{
		Vector3 angles = target.transform.localEulerAngles;
		angles.z = to;
		target.transform.localEulerAngles = angles;
		return new LTDescr();
	}

	public static LTDescr rotateY(GameObject target, float to, float time)
	{
		Vector3 angles = target.transform.localEulerAngles;
		angles.y = to;
		target.transform.localEulerAngles = angles;
		return new LTDescr();
	}

	public static LTDescr moveLocalX(GameObject target, float to, float time)
	{
		Vector3 position = target.transform.localPosition;
		position.x = to;
		return moveLocal(target, position, time);
	}

	public static LTDescr moveLocal(GameObject target, Vector3 to, float time)
	{
		target.transform.localPosition = to;
		return new LTDescr();
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float Value;

	public void SetScrollPercentWithoutEvent(float percent)
	{
		Value = percent;
	}
}

public class CameraFade : MonoBehaviour
{
	public Color overlayColor;

	public void SetScreenOverlayColor(Color color)
	{
		overlayColor = color;
	}

	public void StartFade(Color color, float seconds)
	{
		overlayColor = color;
	}
}
