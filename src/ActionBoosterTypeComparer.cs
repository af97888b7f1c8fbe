/*
 * Compares ActionBoosterType values directly and hashes each one by its integer value.
 */
using System.Collections.Generic;

public class ActionBoosterTypeComparer :
	IEqualityComparer<ActionBoosterType>
{
	public bool Equals(ActionBoosterType x, ActionBoosterType y)
	{
		return x == y;
	}

	public int GetHashCode(ActionBoosterType x)
	{
		return (int)x;
	}
}
