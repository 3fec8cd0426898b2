/*
 * Plays the given audio source; a null source throws.
 */
using UnityEngine;

public static class Methods
{
	public static void playSound(AudioSource sound)
	{
		sound.Play();
	}
}
