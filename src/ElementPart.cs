/*
 * Serializable struct that pairs a tk2d sprite and a Spine animation with per-level names, plus an
 * upgrade effect prefab and its transform.
 */
using System;
using UnityEngine;

[Serializable]
public struct ElementPart
{
	public tk2dSprite sprite;

	public string[] spriteNamesPerLevel;

	public Spine.Unity.SkeletonAnimation animation;

	public string[] animationNamesPerLevel;

	public GameObject fxUpgradePrefab;

	public Transform fxUpgradeTransform;
}
