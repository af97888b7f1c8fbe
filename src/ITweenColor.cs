/*
 * Exposes a Color that can be read and written, for tween code to drive.
 */
using UnityEngine;

public interface ITweenColor
{
	Color Color { get; set; }
}
