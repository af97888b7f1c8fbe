/*
 * Serializable pair of a reset level and its increased prestige value.
 */
using System;

[Serializable]
public struct HouseResetInfo
{
	public int resetLevel;

	public float increasedPrestigeValue;
}
