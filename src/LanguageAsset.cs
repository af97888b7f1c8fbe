/*
 * Serializable entry that ties a list of system languages to font and text assets under one
 * languageName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct LanguageAsset
{
	public List<SystemLanguage> languages;

	public TextAsset fontsAsset;

	public TextAsset textAsset;

	public string languageName;
}
