/*
 * Compares announcer types by value and hashes each by its number, for keyed collections.
 */
using System.Collections.Generic;

public class AnnouncerCompositeTypeComparer :
	IEqualityComparer<AnnouncerCompositeType>
{
	public bool Equals(AnnouncerCompositeType x, AnnouncerCompositeType y)
	{
		return x == y;
	}

	public int GetHashCode(AnnouncerCompositeType x)
	{
		return (int)x;
	}
}
