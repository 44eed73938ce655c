/*
 * Two languages, CHINESE as 0 and ENGLISH as 1.
 */
using UnityEngine;

public enum GameLanguage
{
	CHINESE,
	ENGLISH,
}
