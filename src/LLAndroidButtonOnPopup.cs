/*
 * A popup button: its label, its click callback, and a positive, negative or neutral slot.
 */
using System;

public struct LLAndroidButtonOnPopup
{
	public enum ButtonIndex
	{
		Positive,
		Negative,
		Neutral
	}

	public string label;

	public Action clickCallback;

	public ButtonIndex index;
}
