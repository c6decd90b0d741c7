/*
 * Checks that setLevelStars stores stars in the prefs, so loadPrefs brings them back after the
 * static is cleared.
 */
using UnityEngine;
using Xunit;

public class ProgressTests
{
	[Fact]
	public void starsComeBackFromThePrefsFile()
	{
		Play.boot();
		GameManager.currentDifficulty = 1;
		GameManager.setLevelStars(7, 3);
		GameManager.levelStars[1][7] = 0;
		GameManager.loadPrefs();
		Assert.Equal(3, GameManager.getLevelStars(7));
	}
}
