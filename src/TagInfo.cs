/*
 * Serializable pair of an AndroidGradleTagType and its text.
 */
using System;

[Serializable]
public struct TagInfo
{
	public AndroidGradleTagType type;

	public string text;
}
