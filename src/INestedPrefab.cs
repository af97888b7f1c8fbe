/*
 * Implementers override a prefab and receive the old prefab GameObject as the argument.
 */
using UnityEngine;

public interface INestedPrefab
{
	void OverridePrefab(GameObject oldPrefab);
}
