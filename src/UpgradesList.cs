/*
 * Holds the serialized list of every Upgrade asset as a singleton that other code can reach.
 */
using System.Collections.Generic;
using UnityEngine;

public class UpgradesList :
	ScriptableSingleton<UpgradesList>
{
	[SerializeField]
	private List<Upgrade> upgrades = new List<Upgrade>();

	public List<Upgrade> Upgrades
	{
		get
		{
			return this.upgrades;
		}
	}
}
