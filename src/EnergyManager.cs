using System;
using UnityEngine;

public static class EnergyManager
{
	public const int EnergyValueMax = 10;
	public const int SecondsPerEnergy = 600;

	static long Now
	{
		get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
	}

	static int Stored
	{
		get { return PlayerPrefs.GetInt("Energy", EnergyValueMax); }
	}

	// The time the stored energy was counted at; it refills from there, while the game is closed too.
	static long CountedAt
	{
		get { return long.Parse(PlayerPrefs.GetString("EnergyTime", "0")); }
	}

	public static int EnergyValue
	{
		get { return Stored >= EnergyValueMax ? EnergyValueMax : (int)Math.Min(EnergyValueMax, Stored + (Now - CountedAt) / SecondsPerEnergy); }
	}

	public static int RemainingSeconds
	{
		get { return EnergyValue >= EnergyValueMax ? 0 : (int)(CountedAt + (EnergyValueMax - Stored) * SecondsPerEnergy - Now); }
	}

	public static bool HasEnoughEnergyToPlay()
	{
		return EnergyValue >= 1;
	}

	public static void UseEnergy()
	{
		SetEnergy(EnergyValue - 1);
	}

	public static void incEnergy()
	{
		SetEnergy(EnergyValue + 1);
	}

	// Keeps the part of the next energy already refilled; from full, the refill starts now.
	static void SetEnergy(int value)
	{
		int current = EnergyValue;
		long countedAt = current >= EnergyValueMax ? Now : CountedAt + (current - Stored) * SecondsPerEnergy;
		PlayerPrefs.SetInt("Energy", value);
		PlayerPrefs.SetString("EnergyTime", countedAt.ToString());
	}
}
