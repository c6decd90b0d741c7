/*
 * Tests the store scene with Soomla's purchase result forced by setPaidForTests. An unpaid
 * purchase or restore leaves levels locked. A paid unlock survives a new boot and opens level 21.
 * A paid hint pack adds 50 hints.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

public class StoreTests
{
	[Fact]
	public void unpaidUnlockLeavesLevelsLocked()
	{
		Play.boot();
		Play.run("click STORE");
		Assert.Contains("\"$1.49\"", Play.show());
		Play.run("click 320 NEW LEVELS", "click RESTORE PURCHASE");
		Assert.False(GameManager.gameUnlocked);
		Play.run("click BACK", "click PLAY", "click EASY");
		Assert.Contains("level_21 [padlock]", Play.show());
	}

	[Fact]
	public void paidUnlockOpensLevelsAndShowsTheUnlockedButton()
	{
		string save = Play.newSaveFolder();
		Play.boot(save);
		// Paying is switched on after boot, because Play.boot resets it to unpaid.
		SoomlaStore.setPaidForTests(true);
		Play.run("click STORE", "click 320 NEW LEVELS", "click BACK");
		Play.boot(save);
		Assert.True(GameManager.gameUnlocked);
		Play.run("click STORE");
		Assert.True(Play.on("ALL LEVELS UNLOCKED"));
		Assert.False(Play.on("320 NEW LEVELS") || Play.on("RESTORE PURCHASE"));
		Play.run("click BACK", "click PLAY", "click EASY", "click 21");
		Assert.Equal("startLevel", Play.scene);
	}

	[Fact]
	public void hintPackAddsFiftyHints()
	{
		Play.boot();
		SoomlaStore.setPaidForTests(true);
		// The store is reopened before checking the Hints 50 label.
		Play.run("click STORE", "click PACK OF 50 HINTS", "click BACK", "click STORE");
		Assert.Equal(50, GameManager.numHints);
		Assert.True(Play.on("Hints 50"));
	}
}
