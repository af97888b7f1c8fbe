/*
 * Serializable button, header and background colors for one shown content type.
 */
using System;
using UnityEngine;

[Serializable]
public struct ColorScheme
{
	public ShowedContentType contentType;

	public Color buttonColor;

	public Color headerColor;

	public Color backColor;
}
