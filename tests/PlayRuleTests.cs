/*
 * Tests play rules on Play's stacked level with the editor off: star counts from moves, where a
 * dropped piece rests, placing a piece partly off the form, and the order in which hints are
 * given.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayRuleTests
{
	[Fact]
	public void starsFollowMovesPerPieceAndTheBestIsKept()
	{
		StartLevel sl = Play.openStacked(false, 20);
		// Level 20 is solved by hinting each piece to the floorplan's position. Completion is then
		// checked again with 6, 7 and 10 moves.
		foreach (PlayingPiece p in sl.pieceList) p.hint(sl.fp.getPos());
		Play.run("wait 1");
		EndGameMenu egm = Object.FindObjectOfType<EndGameMenu>();
		// With three pieces, 6 moves give three stars, 7 give two and 10 give one. The stored
		// stars stay at the best, 3.
		foreach (int[] movesStars in new[] { new[] { 6, 3 }, new[] { 7, 2 }, new[] { 10, 1 } })
		{
			GameManager.movesTaken = movesStars[0];
			Assert.True(sl.isPuzzleComplete());
			Assert.Equal(movesStars[1], new[] { egm.star1, egm.star2, egm.star3 }.Count(s => s.activeSelf));
		}
		Assert.Equal(3, GameManager.getLevelStars(20));
		// On level 20 the real NEXT button is hidden and the dummy one is shown.
		Assert.False(egm.nextButtonGO.activeSelf);
		Assert.True(egm.dummyNextButtonGO.activeSelf);
	}

	[Fact]
	public void dropRestsOnTheFloorOrOnAnotherPieceAndACellMissingIsNotComplete()
	{
		StartLevel sl = Play.openStacked(false);
		// The single cube dropped on tile_0 lands on layer 0. The bar, dropped on the same tile,
		// rests on top of it at layer 1.
		Play.run("drag piece_1 tile_0");
		Assert.Equal("(0.0, 0.0, 0.0)", Play.cells(sl.pieceList[1], sl));
		Play.run("drag piece_0 tile_0");
		Assert.Equal("(0.0, 1.0, 0.0) (1.0, 1.0, 0.0) (2.0, 1.0, 0.0)", Play.cells(sl.pieceList[0], sl));
		Assert.Equal(2, GameManager.movesTaken);
		// Two moves were made, but cells (1,0,0) and (2,0,0) are still empty, so the puzzle is not
		// complete.
		Assert.False(sl.isPuzzleComplete(true));
		Assert.False(GameManager.isComplete);
	}

	[Fact]
	public void onePieceCellOverTheFormIsEnoughToPlace()
	{
		StartLevel sl = Play.openStacked(false);
		// Only the pair's first cube is over tile_2. Its second cube sits at x 3, past the
		// three-cell form, yet the drop still counts as a move.
		Play.run("drag piece_2 tile_2");
		Assert.Equal(1, GameManager.movesTaken);
		Assert.Equal("(2.0, 0.0, 0.0) (3.0, 0.0, 0.0)", Play.cells(sl.pieceList[2], sl));
	}

	[Fact]
	public void hintsGoInHintOrderAndNoneAtTheBound()
	{
		StartLevel sl = Play.openStacked(false);
		Soomla.Store.StoreInventory.GiveItem(MyStoreAssets.HINT_CURRENCY_ID, 3);
		// Three hints are given, and hint order 100 puts the bar last. The hints go to the single
		// cube (order 0), then the pair (order 1). The third call hints nothing, so one hint is
		// left.
		sl.pieceList[0].hintOrder = 100;
		sl.useHint();
		Assert.True(sl.pieceList[1].isHinted);
		sl.useHint();
		Assert.True(sl.pieceList[2].isHinted);
		sl.useHint();
		Assert.False(sl.pieceList[0].isHinted);
		Assert.Equal(1, GameManager.numHints);
		Play.run("wait 1");
		string hinted = Play.cells(sl.pieceList[1], sl);
		// A hinted piece keeps its cells when rotate is called.
		sl.pieceList[1].rotate(90, false);
		Assert.Equal(hinted, Play.cells(sl.pieceList[1], sl));
	}
}
