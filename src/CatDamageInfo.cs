/*
 * Serializable damage settings for one jump level: a base value and a multiplier for the next
 * level.
 */
using System;

[Serializable]
public struct CatDamageInfo
{
	public int jumpLevel;

	public float deafaultDamage;

	public float damageMultiplierForNextLevel;
}
