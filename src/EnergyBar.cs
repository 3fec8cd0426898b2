/*
 * Scales the fill's width to energy over the maximum; for example, 9 energy gives 0.9.
 */
using UnityEngine;

public class EnergyBar : MonoBehaviour
{
	public Transform fill;

	public void updateBar(int energy)
	{
		fill.localScale = new Vector3((float)energy / EnergyManager.EnergyValueMax, 1f, 1f);
	}
}
