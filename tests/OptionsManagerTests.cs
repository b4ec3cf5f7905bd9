/*
 * Checks the building, restoring, saving and clearing of the three pieces on offer through the
 * console host's scene. Each test starts from Program.LayOutScene, which unloads the previous
 * scene, then advances time with Host.RunFrames and inspects GeneratedOptions: names,
 * IndexOfPosition, positions, scales and slot colours. Saved builds OptionProperties by hand and
 * SetBoard occupies board cells, so tests can feed saved sets or force the fit check either way.
 * All tests share the static scene and singletons, hence the serial run.
 */
using System.Collections.Generic;
using System.Linq;
using CellConnect2;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class OptionsManagerTests
{
	/// <summary>
	/// One frame's span: RunFrames rounds 1/60 × 60 to exactly one frame.
	/// </summary>
	private const float Frame = 1f / 60f;

	private static GamePlayScriptCellConnect2 Game
	{
		get { return GamePlayScriptCellConnect2.Instance; }
	}

	private static PlayerProgress Progress
	{
		get { return Singleton<GUtilityForCellConnect2>.Me.PProgress; }
	}

	private static OptionScript Piece(int slot)
	{
		return Game.GeneratedOptions[slot].GetComponent<OptionScript>();
	}

	private static Vector3[] Slots(GamePlayModes mode)
	{
		return (mode == GamePlayModes.Classic) ? DragAndMatchScript.Instance.ClassicOptionPositions : DragAndMatchScript.Instance.ExtremeOptionPositions;
	}

	private static int[] Colours(OptionScript piece)
	{
		// Uses -1 for an empty slot, the same convention as OptionProperties, so the arrays
		// compare directly.
		return piece.ObjectsAtPositions.Select(c => (c == null) ? -1 : c.GetComponent<OptionCell>().ColorIndex).ToArray();
	}

	private static void AssertNear(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.001f, expected + " expected, not " + actual);
	}

	/// <summary>A saved piece with a colour index for each of the six slots, -1 for an empty one.</summary>
	private static OptionProperties Saved(int indexOfPosition, params int[] colours)
	{
		OptionProperties property = new OptionProperties();
		property.IndexOfPosition = indexOfPosition;
		// Counts only the filled slots: colours 5, -1, -1, -1, -1, -1 give one cell.
		property.NumberOfCells = colours.Count(c => c != -1);
		for (int s = 0; s < 6; s++)
		{
			property.ColorIndexesAtPosition.Add(colours[s]);
			// An empty slot still takes a list entry, so index s of both lists stays slot s.
			property.ColorObjectsPositions.Add((colours[s] == -1) ? Vector3.zero : OptionScript.Positions[s]);
		}
		return property;
	}

	/// <summary>Leaves the board cells with these indexes free and places something on the others.</summary>
	private static void SetBoard(params int[] free)
	{
		// FindAll keeps creation order, so index is row × 4 + column from LayOutScene: 0 to 3 the
		// bottom row at y 0, then 4 at (0.384, 0.665), between cells 0 and 1.
		GameObject[] board = GameObject.FindGameObjectsWithTag("BoardCell");
		for (int i = 0; i < board.Length; i++)
		{
			if (free.Contains(i) && board[i].transform.childCount > 0)
			{
				// Destroy only takes effect at frame end, which is why the frame below is run
				// before the board is read.
				UnityEngine.Object.Destroy(board[i].transform.GetChild(0).gameObject);
			}
			else if (!free.Contains(i) && board[i].transform.childCount == 0)
			{
				// Any child makes the cell count as taken in the fit check, which requires
				// childCount 0.
				new GameObject("Placed").transform.parent = board[i].transform;
			}
		}
		Host.RunFrames(Frame);
	}

	[Theory]
	[InlineData(GamePlayModes.Classic, 1f)]
	[InlineData(GamePlayModes.Extreme, 1.341146f)]
	public void FirstStartWithNothingSavedSlidesThreeRandomPiecesIntoTheSlots(GamePlayModes mode, float scale)
	{
		Program.LayOutScene(mode, false);
		Host.RunFrames(Frame);
		// After one frame the third piece still lies far left; half a second later every piece
		// rests in its slot.
		Assert.True(Game.GeneratedOptions[2].transform.position.x < -9f);
		Host.RunFrames(0.5f);
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal((i + 1) + "_Option", Game.GeneratedOptions[i].name);
			Assert.Equal(i, Piece(i).IndexOfPosition);
			AssertNear(Slots(mode)[i], Game.GeneratedOptions[i].transform.position);
			AssertNear(new Vector3(scale, scale, scale), Game.GeneratedOptions[i].transform.localScale);
		}
	}

	[Fact]
	public void ExactlyThreeSavedPiecesAreRestoredAndAnyOtherCountGivesRandomOnes()
	{
		Program.LayOutScene(GamePlayModes.Classic, false);
		OptionProperties[] saved = { Saved(0, 5, -1, -1, -1, -1, -1), Saved(2, -1, 2, -1, 4, -1, -1), Saved(1, 1, -1, 2, -1, 3, -1) };
		Progress.OptionsForClassic.AddRange(saved);
		Host.RunFrames(0.5f);
		// A restored piece is named from its saved IndexOfPosition plus one, so positions 0, 2, 1
		// give 1_, 3_, 2_.
		Assert.Equal(new[] { "1_Option", "3_Option", "2_Option" }, Game.GeneratedOptions.Select(o => o.name));
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(saved[i].IndexOfPosition, Piece(i).IndexOfPosition);
			Assert.Equal(saved[i].ColorIndexesAtPosition, Colours(Piece(i)));
		}
		AssertNear(OptionScript.Positions[3], Piece(1).ObjectsAtPositions[3].transform.localPosition);
		// Colour index 5 shows GamePlayNumbers[5], which LayOutScene sets to 6.
		Assert.Equal("6", Piece(0).ObjectsAtPositions[0].transform.GetChild(0).GetComponent<exSpriteFont>().text);
		// With two saved pieces left the count is not three, so a random set is built and slot 1
		// is named from position 1.
		Progress.OptionsForClassic.RemoveAt(2);
		OptionsManager.Instance.GenerateOptionSets(false);
		Assert.Equal("2_Option", Game.GeneratedOptions[1].name);
		Assert.Equal(1, Piece(1).IndexOfPosition);
	}

	[Fact]
	public void UndoRebuildsTheKeptPiecesInPlaceAtOnce()
	{
		Program.LayOutScene(GamePlayModes.Classic, false);
		Host.RunFrames(0.5f);
		Game.UndoOptions.AddRange(new[] { Saved(0, 3, -1, -1, -1, -1, -1), Saved(1, -1, -1, 1, -1, 6, -1), Saved(2, 0, -1, 2, -1, 1, -1) });
		OptionsManager.Instance.GenerateOptionSets(false, true, true);
		Host.RunFrames(Frame);
		// One frame later only the three rebuilt pieces carry the Option tag, already in their
		// slots, so the earlier set is gone and nothing slides in.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Option").Length);
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(Game.UndoOptions[i].ColorIndexesAtPosition, Colours(Piece(i)));
			AssertNear(DragAndMatchScript.Instance.ClassicOptionPositions[i], Game.GeneratedOptions[i].transform.position);
		}
	}

	[Fact]
	public void TutorialPiecesWaitAsideUntilStartTutorialScalesThemIn()
	{
		Program.LayOutScene(GamePlayModes.Classic, true);
		Host.RunFrames(0.4f);
		// The tutorial set is fixed, and for 0.4 seconds every piece waits at (30, 0, 0) before
		// StartTutorial moves it.
		Assert.Equal(new[] { 0, -1, -1, -1, -1, -1 }, Colours(Piece(0)));
		Assert.Equal(new[] { -1, 0, -1, 2, -1, 3 }, Colours(Piece(1)));
		Assert.All(Game.GeneratedOptions, o => AssertNear(new Vector3(30f, 0f, 0f), o.transform.position));
		Host.RunFrames(2f);
		for (int i = 0; i < 3; i++)
		{
			AssertNear(DragAndMatchScript.Instance.ClassicOptionPositions[i], Game.GeneratedOptions[i].transform.position);
			AssertNear(new Vector3(1f, 1f, 1f), Game.GeneratedOptions[i].transform.localScale);
		}
	}

	[Theory]
	[InlineData(GamePlayModes.Classic, 1f)]
	[InlineData(GamePlayModes.Extreme, 1.341146f)]
	public void TheNotificationBuildsAFreshSetThatPopsInAndChecksTheBoardLater(GamePlayModes mode, float scale)
	{
		Program.LayOutScene(mode, false);
		Host.RunFrames(0.5f);
		GameObject[] old = Game.GeneratedOptions;
		SingletonAuto<NotificationCentre>.Me.PostNotification("GenerateOptionSets");
		Host.RunFrames(Frame);
		// The notification reaches the manager by name; one frame later the old pieces compare
		// equal to null because they were destroyed.
		Assert.All(old, o => Assert.True(o == null));
		Host.RunFrames(1.7f);
		for (int i = 0; i < 3; i++)
		{
			AssertNear(Slots(mode)[i], Game.GeneratedOptions[i].transform.position);
			AssertNear(new Vector3(scale, scale, scale), Game.GeneratedOptions[i].transform.localScale);
		}
		// No free indexes: every board cell gets a child, so no piece can fit anywhere.
		SetBoard();
		SingletonAuto<NotificationCentre>.Me.PostNotification("GenerateOptionSets");
		Host.RunFrames(1.45f);
		// At 1.45 seconds the fresh set still stands; by 1.55 seconds the delayed board check has
		// found no fit and the offer is cleared.
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Option").Length);
		Host.RunFrames(0.1f);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Option"));
	}

	[Fact]
	public void ReplacingAUsedPieceSlidesANewOneToPositionZeroAndRenumbersTheOthers()
	{
		Program.LayOutScene(GamePlayModes.Classic, false);
		Host.RunFrames(0.5f);
		GameObject first = Game.GeneratedOptions[0];
		GameObject third = Game.GeneratedOptions[2];
		UnityEngine.Object.Destroy(Game.GeneratedOptions[1]);
		// A null marks the used slot that GenerateOptionSetsOnlyOne must refill.
		Game.GeneratedOptions = new GameObject[] { null, first, third };
		OptionsManager.Instance.GenerateOptionSetsOnlyOne();
		Host.RunFrames(0.5f);
		GameObject second = Game.GeneratedOptions[0];
		Assert.Equal("2_Option", second.name);
		Assert.Equal(new[] { second, first, third }, Game.GeneratedOptions);
		// Now the older piece that claims position 0 stands in slot 2.
		UnityEngine.Object.Destroy(third);
		Game.GeneratedOptions = new GameObject[] { null, first, second };
		OptionsManager.Instance.GenerateOptionSetsOnlyOne();
		Host.RunFrames(0.5f);
		Assert.Equal("3_Option", Game.GeneratedOptions[0].name);
		// After the second refill the new piece holds position 0 and the older pieces shift up:
		// second to 1, first to 2, each moved to that slot.
		GameObject[] byPosition = { Game.GeneratedOptions[0], second, first };
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(i, byPosition[i].GetComponent<OptionScript>().IndexOfPosition);
			AssertNear(DragAndMatchScript.Instance.ClassicOptionPositions[i], byPosition[i].transform.position);
		}
	}

	[Theory]
	[InlineData(GamePlayModes.Classic)]
	[InlineData(GamePlayModes.Extreme)]
	public void ASecondAfterASetIsBuiltItIsSavedForItsModeAndANewStartRebuildsIt(GamePlayModes mode)
	{
		Program.LayOutScene(mode, false);
		// By 1.1 seconds the set has been saved under the current mode only.
		Host.RunFrames(1.1f);
		List<OptionProperties> saved = (mode == GamePlayModes.Classic) ? Progress.OptionsForClassic : Progress.OptionsForExtreme;
		Assert.Empty((mode == GamePlayModes.Classic) ? Progress.OptionsForExtreme : Progress.OptionsForClassic);
		Assert.Equal(3, saved.Count);
		int[][] colours = Enumerable.Range(0, 3).Select(i => Colours(Piece(i))).ToArray();
		// With three saved entries this call rebuilds the same colours, positions and cell counts;
		// a lone cell sits at the piece's centre, not at its slot offset.
		OptionsManager.Instance.GenerateOptionSets(false);
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal(colours[i], Colours(Piece(i)));
			Assert.Equal(i, Piece(i).IndexOfPosition);
			Assert.Equal(colours[i].Count(c => c != -1), Piece(i).NumberOfCellsIncluded);
			for (int s = 0; s < 6; s++)
			{
				if (colours[i][s] != -1)
				{
					AssertNear((Piece(i).NumberOfCellsIncluded == 1) ? Vector3.zero : OptionScript.Positions[s], Piece(i).ObjectsAtPositions[s].transform.localPosition);
				}
			}
		}
	}

	[Fact]
	public void AFullBoardEndsTheGameAndClearsTheOfferOfAnEnabledManagerOnly()
	{
		Program.LayOutScene(GamePlayModes.Classic, false);
		Host.RunFrames(Frame);
		// On the empty board some piece fits, so the check leaves all three in place.
		Game.CheckIfMovePossible();
		Host.RunFrames(Frame);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Option").Length);
		SetBoard();
		// With the manager disabled the failed check leaves the offer standing; once enabled the
		// same check clears it.
		OptionsManager.Instance.enabled = false;
		Game.CheckIfMovePossible();
		Host.RunFrames(Frame);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Option").Length);
		OptionsManager.Instance.enabled = true;
		Game.CheckIfMovePossible();
		Host.RunFrames(Frame);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Option"));
	}

	[Fact]
	public void APieceFitsOnlyWhereEachOfItsCellsLandsOnAFreeBoardCell()
	{
		Program.LayOutScene(GamePlayModes.Classic, false);
		// Three pieces of three cells, a triangle that points up.
		for (int i = 0; i < 3; i++)
		{
			// Colours sit in slots 0, 2 and 4; relative to slot 0, slot 2 is offset (0.384,
			// -0.665) and slot 4 is (-0.384, -0.665), one board row down on either side.
			Progress.OptionsForClassic.Add(Saved(i, 1, -1, 2, -1, 3, -1));
		}
		Host.RunFrames(Frame);
		// Board cells 0 to 3 are the bottom row; 4 and 5 stand above, between 0, 1 and 2.
		SetBoard(4, 1, 0);
		// Anchored on cell 4 at (0.384, 0.665), the other cells land on cells 1 (0.768, 0) and 0
		// (0, 0), both free, so the piece fits.
		Game.CheckIfMovePossible();
		Host.RunFrames(Frame);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Option").Length);
		// Cell 5 needs cells 1 and 2, cell 4 needs 0, and cell 1 has no row below, so nothing fits
		// and the offer is cleared.
		SetBoard(4, 5, 1);
		Game.CheckIfMovePossible();
		Host.RunFrames(Frame);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Option"));
	}

	[Theory]
	[InlineData(GamePlayModes.Classic)]
	[InlineData(GamePlayModes.Extreme)]
	public void RandomPiecesKeepTheirRules(GamePlayModes mode)
	{
		Program.LayOutScene(mode, false);
		Host.RunFrames(Frame);
		HashSet<int> cellCounts = new HashSet<int>();
		List<int> allColours = new List<int>();
		for (int draw = 0; draw < 1000; draw++)
		{
			// A thousand random sets, each checked: cell count matches the filled slots, at most
			// one cell of index 4 or above, never three of one colour.
			OptionsManager.Instance.GenerateOptionSets(false, false);
			foreach (GameObject option in Game.GeneratedOptions)
			{
				OptionScript piece = option.GetComponent<OptionScript>();
				int[] colours = piece.CellsIncluded.Select(c => c.GetComponent<OptionCell>().ColorIndex).ToArray();
				cellCounts.Add(colours.Length);
				allColours.AddRange(colours);
				Assert.Equal(piece.NumberOfCellsIncluded, colours.Length);
				Assert.True(colours.Count(c => c >= 4) <= 1, "two cells of index 4 or above");
				Assert.False(colours.Length == 3 && colours.Distinct().Count() == 1, "three cells of one colour");
				Assert.Equal(colours.Length, piece.ObjectsAtPositions.Count(c => c != null));
				for (int s = 0; s < 6; s++)
				{
					if (piece.ObjectsAtPositions[s] != null)
					{
						AssertNear((colours.Length == 1) ? Vector3.zero : OptionScript.Positions[s], piece.ObjectsAtPositions[s].transform.localPosition);
					}
				}
			}
			// Lets the previous set's destroys take effect before the next draw.
			Host.RunFrames(Frame);
		}
		Assert.Equal(new[] { 1, 2, 3 }, cellCounts.OrderBy(c => c));
		// Classic draws reach index 0 but Extreme starts at 1; both reach maxNumberOfOption - 1,
		// here 6.
		Assert.Equal((mode == GamePlayModes.Classic) ? 0 : 1, allColours.Min());
		Assert.Equal(Game.maxNumberOfOption - 1, allColours.Max());
	}
}
