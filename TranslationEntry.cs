/*
 * One translation: original and translated text, timestamp and source label.
 */
using System;

using UnityEngine;

public class TranslationEntry: ScriptableObject
{
	public string originalText;
	public string translatedText;
	public DateTime dateTime;
	public string source;
}
