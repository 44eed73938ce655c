using UnityEngine;

/// <summary>
/// The values index SoundControl's clip cache, which Length sizes; Length means no sound and must stay last.
/// </summary>
public enum SoundEnum
{
	Brake,
	Gears,
	CarHorns,
	LevelUp,
	GameOver,
	TeachIn,
	TeachOut,
	Engine,
	Crash,
	ScoreCur,
	ScoreBest,
	ReLive,
	Button,
	Star,
	Score,
	TireImpact,
	Length,
}
