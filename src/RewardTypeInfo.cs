/*
 * Serializable reward entry holding a type, an amount, a weight and a sprite name.
 */
using System;

[Serializable]
public struct RewardTypeInfo
{
	public RewardType type;

	public float rewardCount;

	public float rewardWeight;

	public string spriteName;
}
