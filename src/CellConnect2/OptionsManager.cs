/*
 * Builds, restores, animates, saves and replaces the three draggable pieces offered below the
 * board. GenerateOptionSets first destroys every object tagged "Option". It then fills three slots
 * from a saved OptionProperties list (per mode, or the undo list), from fixed tutorial pieces, or
 * from random pieces, and stores them in GamePlayScriptCellConnect2.Instance.GeneratedOptions, the
 * array every other method here reads or edits. GenerateOptionSetsOnlyOne and
 * CheckAndRemoveAnyMultipleInstancesAndPlaceOptionsProperly refill empty entries and slide pieces
 * to their slot positions. SaveOptions, invoked a second later, writes the live pieces back to
 * progress, and a delayed CheckForMoves asks the game script whether a move remains.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CellConnect2
{
	/// <summary>
	/// Each piece is an empty GameObject at the root with a 1-unit trigger CircleCollider2D, an
	/// OptionScript, child cells and, when it holds more than one cell, a ring child.
	/// </summary>
	public class OptionsManager : MonoBehaviour
	{
		/// <summary>
		/// Collider radius for every cell inside a piece; next to the piece's own 1-unit collider,
		/// a cell's trigger is close to a point at its centre.
		/// </summary>
		private const float optionCellRadius = 0.01f;

		/// <summary>
		/// Unity's built-in layer 2 is Ignore Raycast, so default raycasts skip the cells and can
		/// only hit the piece's own collider.
		/// </summary>
		private const int optionCellLayer = 2;

		/// <summary>
		/// Starting Y for pieces before they slide into their Classic slots; Extreme mode uses -9.9
		/// written inline instead.
		/// </summary>
		private const float optionsYPosInClassic = -5.9f;

		/// <summary>
		/// Set in Awake, so it points at whichever OptionsManager woke last and stays null until
		/// one has.
		/// </summary>
		public static OptionsManager Instance;

		private void Awake()
		{
			OptionsManager.Instance = this;
			// The name registered here matches the parameterless GenerateOptionSets overload, the
			// only one that can be called without arguments.
			SingletonAuto<NotificationCentre>.Me.AddObserver(this, "GenerateOptionSets");
		}

		private void OnEnable()
		{
			// Paired with the removal in OnDisable so a disabled manager never answers the event;
			// the handler clears every "Option"-tagged object.
			GamePlayScriptCellConnect2.DestroyOptionsPresent += this.DestroyOptions;
		}

		private void OnDisable()
		{
			GamePlayScriptCellConnect2.DestroyOptionsPresent -= this.DestroyOptions;
		}

		/// <summary>
		/// Always builds three fresh random pieces: with IsFirstTime false, saved and undo lists
		/// are ignored and the staggered scale-in is used instead of a slide. The string-based
		/// StopCoroutine only cancels a check started by name, which is how both callers here start
		/// it, so exactly one move check stays pending, 1.5 s after the latest call.
		/// </summary>
		public void GenerateOptionSets()
		{
			this.GenerateOptionSets(false, false, false);
			base.StopCoroutine("CheckForMoves");
			base.StartCoroutine("CheckForMoves");
		}

		/// <summary>
		/// The flags choose the source: IsForTutorial gives two fixed pieces plus one random;
		/// otherwise IsFirstTime loads a saved set (the undo list when IsUndo, else the current
		/// mode's progress list) and falls back to random, while IsFirstTime false always makes
		/// random pieces. IsFirstTime also selects slide-in versus scale-in, and IsUndo shortens
		/// the slide.
		/// </summary>
		public void GenerateOptionSets(bool IsForTutorial, bool IsFirstTime = true, bool IsUndo = false)
		{
			GameObject firstOption = null;
			GameObject secondOption = null;
			GameObject thirdOption = null;
			// Destroy only takes effect at the end of the frame, so the old pieces still exist
			// while the new ones are built; the search runs before any new piece is tagged, so the
			// new ones survive.
			this.DestroyOptions();
			bool loadedSavedOptions = false;
			if (!IsForTutorial)
			{
				if (IsFirstTime)
				{
					List<OptionProperties> savedOptions;
					// Undo restores from the list held by the game script instead of the per-mode
					// progress lists.
					if (!IsUndo)
					{
						if (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Classic)
						{
							savedOptions = Singleton<GUtilityForCellConnect2>.Me.PProgress.OptionsForClassic;
						}
						else
						{
							savedOptions = Singleton<GUtilityForCellConnect2>.Me.PProgress.OptionsForExtreme;
						}
					}
					else
					{
						savedOptions = GamePlayScriptCellConnect2.Instance.UndoOptions;
					}
					// Only a full set of exactly three saved entries is restored; an empty list or
					// a partial one (SaveOptions skips null pieces) produces three new random
					// pieces instead.
					if (savedOptions.Count == 3)
					{
						// Restored pieces take their slot index from the saved data inside
						// CreateSavedOptionObject, not from their order here.
						firstOption = this.CreateSavedOptionObject(savedOptions[0]);
						secondOption = this.CreateSavedOptionObject(savedOptions[1]);
						thirdOption = this.CreateSavedOptionObject(savedOptions[2]);
						loadedSavedOptions = true;
					}
					else
					{
						// Random pieces get slot indices matching their array order: 0, 1, 2.
						firstOption = this.GenerateOptionToPlace("1_");
						secondOption = this.GenerateOptionToPlace("2_");
						thirdOption = this.GenerateOptionToPlace("3_");
						firstOption.GetComponent<OptionScript>().IndexOfPosition = 0;
						secondOption.GetComponent<OptionScript>().IndexOfPosition = 1;
						thirdOption.GetComponent<OptionScript>().IndexOfPosition = 2;
					}
				}
				else
				{
					firstOption = this.GenerateOptionToPlace("1_");
					secondOption = this.GenerateOptionToPlace("2_");
					thirdOption = this.GenerateOptionToPlace("3_");
					firstOption.GetComponent<OptionScript>().IndexOfPosition = 0;
					secondOption.GetComponent<OptionScript>().IndexOfPosition = 1;
					thirdOption.GetComponent<OptionScript>().IndexOfPosition = 2;
				}
			}
			else
			{
				// The tutorial always offers the single-cell piece and the three-cell piece in the
				// first two slots, with a random piece in the third.
				firstOption = this.GenerateTutorialObject("1_", 0);
				secondOption = this.GenerateTutorialObject("2_", 1);
				thirdOption = this.GenerateOptionToPlace("3_");
				firstOption.GetComponent<OptionScript>().IndexOfPosition = 0;
				secondOption.GetComponent<OptionScript>().IndexOfPosition = 1;
				thirdOption.GetComponent<OptionScript>().IndexOfPosition = 2;
			}
			// While the progress tutorial flag is set, no movement starts here, and the pieces
			// stay at their build position of (30, 0, 0) until MoveGeneratedOptionsForTutorial
			// runs.
			if (!Singleton<GUtilityForCellConnect2>.Me.PProgress.IsTutorial)
			{
				if (IsFirstTime)
				{
					// A normal entry slides over 0.3 s; an undo uses 0.01 s so the restored set
					// appears almost at once.
					float moveTime = 0.3f;
					if (IsUndo)
					{
						moveTime = 0.01f;
					}
					if (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Extreme)
					{
						// Each piece starts off to the left at the mode's start height and is
						// tweened to the slot matching its array position, not its
						// IndexOfPosition.
						firstOption.transform.position = new Vector3(-10f, -9.9f, 0f);
						iTween.MoveTo(firstOption, DragAndMatchScript.Instance.ExtremeOptionPositions[0], moveTime);
						secondOption.transform.position = new Vector3(-10f, -9.9f, 0f);
						iTween.MoveTo(secondOption, DragAndMatchScript.Instance.ExtremeOptionPositions[1], moveTime);
						thirdOption.transform.position = new Vector3(-10f, -9.9f, 0f);
						iTween.MoveTo(thirdOption, DragAndMatchScript.Instance.ExtremeOptionPositions[2], moveTime);
					}
					else
					{
						firstOption.transform.position = new Vector3(-10f, optionsYPosInClassic, 0f);
						iTween.MoveTo(firstOption, DragAndMatchScript.Instance.ClassicOptionPositions[0], moveTime);
						secondOption.transform.position = new Vector3(-10f, optionsYPosInClassic, 0f);
						iTween.MoveTo(secondOption, DragAndMatchScript.Instance.ClassicOptionPositions[1], moveTime);
						thirdOption.transform.position = new Vector3(-10f, optionsYPosInClassic, 0f);
						iTween.MoveTo(thirdOption, DragAndMatchScript.Instance.ClassicOptionPositions[2], moveTime);
					}
				}
				else
				{
					// Used on every refill after the first, so the three pieces pop in one after
					// another instead of sliding.
					base.StartCoroutine(this.ScaleEffectForOptions(firstOption, secondOption, thirdOption));
				}
			}
			// Must be assigned before the index fix-up and the delayed save below, since both read
			// this array rather than the local variables.
			GamePlayScriptCellConnect2.Instance.GeneratedOptions = new GameObject[]
			{
				firstOption,
				secondOption,
				thirdOption
			};
			if (loadedSavedOptions)
			{
				// Only a restored set needs its slot indices reconciled; passing true stops that
				// method before it moves anything, leaving the slide started above in charge of
				// positions.
				this.CheckAndRemoveAnyMultipleInstancesAndPlaceOptionsProperly(true);
			}
			// Invoked by name after one second, so the save reflects whatever GeneratedOptions
			// holds then, not necessarily the pieces just built.
			base.Invoke("SaveOptions", 1f);
			if (IsForTutorial)
			{
				// The tutorial begins half a second in, once the pieces exist and are registered
				// in GeneratedOptions.
				base.StartCoroutine(GamePlayScriptCellConnect2.Instance.StartTutorial(0.5f));
			}
		}

		/// <summary>
		/// Rebuilds one piece from its saved form. ColorIndexesAtPosition and ColorObjectsPositions
		/// are parallel lists, one entry per position slot, with -1 marking an empty slot; the list
		/// may hold at most six entries, the size of ObjectsAtPositions. The name comes from the
		/// saved slot, e.g. IndexOfPosition 2 gives "3_Option".
		/// </summary>
		private GameObject CreateSavedOptionObject(OptionProperties property)
		{
			string namePrefix = (property.IndexOfPosition + 1).ToString() + "_";
			GameObject option = new GameObject();
			option.name = namePrefix + "Option";
			option.transform.position = new Vector3(30f, 0f, 0f);
			option.AddComponent<CircleCollider2D>().radius = 1f;
			option.GetComponent<CircleCollider2D>().isTrigger = true;
			option.tag = "Option";
			OptionScript optionScript = option.AddComponent<OptionScript>();
			optionScript.NumberOfCellsIncluded = property.NumberOfCells;
			optionScript.ObjectsAtPositions = new GameObject[6];
			// Counts only real cells, so names run 1..n whatever the gaps: colours [-1, 3, -1, 0,
			// -1, 2] give cells 1, 2 and 3 in slots 1, 3 and 5.
			int cellNumber = 1;
			for (int i = 0; i < property.ColorIndexesAtPosition.Count; i++)
			{
				if (property.ColorIndexesAtPosition[i] != -1)
				{
					GameObject cell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
					cell.transform.parent = option.transform;
					int colorIndex = property.ColorIndexesAtPosition[i];
					// One index chooses both the colour (sprite and the grandchild's material) and
					// the number shown by the text child, so colour and number always agree.
					cell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[colorIndex];
					cell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[colorIndex];
					cell.GetComponent<SpriteRenderer>().sortingOrder = 11;
					cell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[colorIndex].ToString();
					cell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
					cell.GetComponent<CircleCollider2D>().isTrigger = true;
					cell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
					cell.AddComponent<OptionCell>().ColorIndex = colorIndex;
					// Unity only reports 2D trigger contacts when one of the pair has a
					// Rigidbody2D; zero gravity stops the cell from falling under physics.
					cell.AddComponent<Rigidbody2D>().gravityScale = 0f;
					cell.name = "GamePlayOptionCell " + cellNumber.ToString();
					cellNumber++;
					// The sorting order set earlier is raised to 15, with the text child at 16, so
					// the number draws above its cell.
					cell.GetComponent<SpriteRenderer>().sortingOrder = 15;
					cell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
					optionScript.CellsIncluded.Add(cell);
					cell.layer = optionCellLayer;
					// The exact saved local offset is reused rather than looked up in
					// OptionScript.Positions, so a single cell saved at the origin comes back at
					// the origin.
					cell.transform.localPosition = property.ColorObjectsPositions[i];
					// ObjectsAtPositions keeps the same slot index as the saved list, so saving
					// this piece again reproduces the same data.
					optionScript.ObjectsAtPositions[i] = cell;
				}
			}
			// The ring is positioned at the piece origin before parenting, so its local offset
			// ends up zero.
			if (optionScript.NumberOfCellsIncluded > 1)
			{
				GameObject myRing = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.OptionRing);
				myRing.transform.position = option.transform.position;
				myRing.transform.parent = option.transform;
				optionScript.MyRing = myRing;
				optionScript.SetRing();
			}
			if (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Extreme)
			{
				// Extreme pieces use the same enlargement factor that ScaleEffectForOptions and
				// the other builders apply.
				option.transform.localScale = option.transform.localScale * 1.341146f;
			}
			GamePlayScriptCellConnect2.RefreshBoardObjects();
			optionScript.NumberOfCellsIncluded = property.NumberOfCells;
			// The saved slot index can differ from this piece's array position in
			// GeneratedOptions; the fix-up in
			// CheckAndRemoveAnyMultipleInstancesAndPlaceOptionsProperly works from these values.
			optionScript.IndexOfPosition = property.IndexOfPosition;
			return option;
		}

		/// <summary>
		/// Timeline from the start: piece 1 snaps to its slot and shrinks from double size over 0.3
		/// s, with sound and camera shake at 0.3 s. Piece 2 follows at 0.6 s, with its shake at 1.0
		/// s, and piece 3 at 1.3 s, with its shake at 1.7 s.
		/// </summary>
		private IEnumerator ScaleEffectForOptions(GameObject option1, GameObject option2, GameObject option3)
		{
			float multiplier = 1f;
			if (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Extreme)
			{
				multiplier = 1.341146f;
			}
			// All three are enlarged at once, but pieces 2 and 3 remain wherever they were built
			// until their turn comes.
			option1.transform.localScale = new Vector3(2f, 2f, 1f) * multiplier;
			option2.transform.localScale = new Vector3(2f, 2f, 1f) * multiplier;
			option3.transform.localScale = new Vector3(2f, 2f, 1f) * multiplier;
			if (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Extreme)
			{
				option1.transform.position = DragAndMatchScript.Instance.ExtremeOptionPositions[0];
			}
			else
			{
				option1.transform.position = DragAndMatchScript.Instance.ClassicOptionPositions[0];
			}
			// The tween target is normal size times the mode factor, so an Extreme piece ends
			// 1.341146 times larger than a Classic one.
			iTween.ScaleTo(option1, iTween.Hash(new object[]
			{
				"scale",
				new Vector3(1f, 1f, 1f) * multiplier,
				"time",
				0.3f,
				"easetype",
				iTween.EaseType.linear
			}));
			yield return new WaitForSeconds(0.3f);
			Singleton<SFX>.Me.AudioPlaySFX(SFXType.NumberAppearOnBoard, false);
			iTween.ShakePosition(GamePlayScriptCellConnect2.Instance.GamePlayCamera.gameObject, new Vector3(0.3f, 0.3f, 0f), 0.3f);
			yield return new WaitForSeconds(0.3f);
			if (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Extreme)
			{
				option2.transform.position = DragAndMatchScript.Instance.ExtremeOptionPositions[1];
			}
			else
			{
				option2.transform.position = DragAndMatchScript.Instance.ClassicOptionPositions[1];
			}
			iTween.ScaleTo(option2, iTween.Hash(new object[]
			{
				"scale",
				new Vector3(1f, 1f, 1f) * multiplier,
				"time",
				0.3f,
				"easetype",
				iTween.EaseType.linear
			}));
			yield return new WaitForSeconds(0.4f);
			Singleton<SFX>.Me.AudioPlaySFX(SFXType.NumberAppearOnBoard, false);
			iTween.ShakePosition(GamePlayScriptCellConnect2.Instance.GamePlayCamera.gameObject, new Vector3(0.3f, 0.3f, 0f), 0.3f);
			yield return new WaitForSeconds(0.3f);
			if (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Extreme)
			{
				option3.transform.position = DragAndMatchScript.Instance.ExtremeOptionPositions[2];
			}
			else
			{
				option3.transform.position = DragAndMatchScript.Instance.ClassicOptionPositions[2];
			}
			iTween.ScaleTo(option3, iTween.Hash(new object[]
			{
				"scale",
				new Vector3(1f, 1f, 1f) * multiplier,
				"time",
				0.3f,
				"easetype",
				iTween.EaseType.linear
			}));
			yield return new WaitForSeconds(0.4f);
			Singleton<SFX>.Me.AudioPlaySFX(SFXType.NumberAppearOnBoard, false);
			iTween.ShakePosition(GamePlayScriptCellConnect2.Instance.GamePlayCamera.gameObject, new Vector3(0.3f, 0.3f, 0f), 0.3f);
			yield break;
		}

		/// <summary>
		/// Replays the staggered entry for the pieces already stored in GeneratedOptions;
		/// GenerateOptionSets skips all movement while the tutorial flag is set, so this is what
		/// brings those pieces on.
		/// </summary>
		public void MoveGeneratedOptionsForTutorial()
		{
			base.StartCoroutine(this.ScaleEffectForOptions(GamePlayScriptCellConnect2.Instance.GeneratedOptions[0], GamePlayScriptCellConnect2.Instance.GeneratedOptions[1], GamePlayScriptCellConnect2.Instance.GeneratedOptions[2]));
		}

		/// <summary>
		/// Builds fixed tutorial pieces. Value 0 gives one cell of colour index 0 at the local
		/// origin in slot 0. Value 1 gives three cells with colour indexes 2, 3 and 0 placed at
		/// Positions 3, 5 and 1. Any other value adds no cells.
		/// </summary>
		private GameObject GenerateTutorialObject(string namePrefix, int numberOfTutorialOption)
		{
			GameObject option = new GameObject();
			option.name = namePrefix + "Option";
			option.transform.position = new Vector3(30f, 0f, 0f);
			option.AddComponent<CircleCollider2D>().radius = 1f;
			option.GetComponent<CircleCollider2D>().isTrigger = true;
			option.tag = "Option";
			OptionScript optionScript = option.AddComponent<OptionScript>();
			switch (numberOfTutorialOption)
			{
			case 0:
			{
				optionScript.NumberOfCellsIncluded = 1;
				GameObject cell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
				cell.transform.parent = option.transform;
				int colorIndex = 0;
				cell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[colorIndex];
				cell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[colorIndex];
				cell.GetComponent<SpriteRenderer>().sortingOrder = 11;
				cell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[colorIndex].ToString();
				cell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
				cell.GetComponent<CircleCollider2D>().isTrigger = true;
				cell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
				cell.AddComponent<OptionCell>().ColorIndex = colorIndex;
				cell.AddComponent<Rigidbody2D>().gravityScale = 0f;
				cell.name = "GamePlayOptionCell 1";
				cell.GetComponent<SpriteRenderer>().sortingOrder = 15;
				cell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
				optionScript.CellsIncluded.Add(cell);
				cell.layer = optionCellLayer;
				// A lone cell sits at the piece centre whatever slot ObjectsAtPositions records.
				cell.transform.localPosition = Vector3.zero;
				optionScript.ObjectsAtPositions = new GameObject[]
				{
					cell,
					null,
					null,
					null,
					null,
					null
				};
				break;
			}
			case 1:
			{
				optionScript.NumberOfCellsIncluded = 3;
				GameObject firstCell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
				firstCell.transform.parent = option.transform;
				int firstColorIndex = 2;
				firstCell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[firstColorIndex];
				firstCell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[firstColorIndex];
				firstCell.GetComponent<SpriteRenderer>().sortingOrder = 11;
				firstCell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[firstColorIndex].ToString();
				firstCell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
				firstCell.GetComponent<CircleCollider2D>().isTrigger = true;
				firstCell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
				firstCell.AddComponent<Rigidbody2D>().gravityScale = 0f;
				firstCell.AddComponent<OptionCell>().ColorIndex = firstColorIndex;
				firstCell.name = "GamePlayOptionCell 1";
				firstCell.GetComponent<SpriteRenderer>().sortingOrder = 15;
				firstCell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
				optionScript.CellsIncluded.Add(firstCell);
				firstCell.layer = optionCellLayer;
				GameObject secondCell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
				secondCell.transform.parent = option.transform;
				int secondColorIndex = 3;
				secondCell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[secondColorIndex];
				secondCell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[secondColorIndex];
				secondCell.GetComponent<SpriteRenderer>().sortingOrder = 11;
				secondCell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[secondColorIndex].ToString();
				secondCell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
				secondCell.GetComponent<CircleCollider2D>().isTrigger = true;
				secondCell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
				secondCell.AddComponent<Rigidbody2D>().gravityScale = 0f;
				secondCell.AddComponent<OptionCell>().ColorIndex = secondColorIndex;
				secondCell.name = "GamePlayOptionCell 2";
				secondCell.GetComponent<SpriteRenderer>().sortingOrder = 15;
				secondCell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
				optionScript.CellsIncluded.Add(secondCell);
				secondCell.layer = optionCellLayer;
				GameObject thirdCell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
				thirdCell.transform.parent = option.transform;
				int thirdColorIndex = 0;
				thirdCell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[thirdColorIndex];
				thirdCell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[thirdColorIndex];
				thirdCell.GetComponent<SpriteRenderer>().sortingOrder = 11;
				thirdCell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[thirdColorIndex].ToString();
				thirdCell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
				thirdCell.GetComponent<CircleCollider2D>().isTrigger = true;
				thirdCell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
				thirdCell.AddComponent<Rigidbody2D>().gravityScale = 0f;
				thirdCell.AddComponent<OptionCell>().ColorIndex = thirdColorIndex;
				thirdCell.name = "GamePlayOptionCell 3";
				thirdCell.GetComponent<SpriteRenderer>().sortingOrder = 15;
				thirdCell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
				optionScript.CellsIncluded.Add(thirdCell);
				thirdCell.layer = optionCellLayer;
				// Each cell's local position uses the same Positions index as its entry in
				// ObjectsAtPositions below, the pairing SaveOptions relies on.
				firstCell.transform.localPosition = OptionScript.Positions[3];
				secondCell.transform.localPosition = OptionScript.Positions[5];
				thirdCell.transform.localPosition = OptionScript.Positions[1];
				optionScript.ObjectsAtPositions = new GameObject[]
				{
					null,
					thirdCell,
					null,
					firstCell,
					null,
					secondCell
				};
				break;
			}
			}
			if (optionScript.NumberOfCellsIncluded > 1)
			{
				GameObject myRing = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.OptionRing);
				myRing.transform.position = option.transform.position;
				myRing.transform.parent = option.transform;
				optionScript.MyRing = myRing;
				optionScript.SetRing();
			}
			if (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Extreme)
			{
				option.transform.localScale = option.transform.localScale * 1.341146f;
			}
			GamePlayScriptCellConnect2.RefreshBoardObjects();
			return option;
		}

		/// <summary>
		/// Builds one random piece. The layout is 0..5 (the integer Range upper bound is
		/// exclusive), and the cell count is rerolled so two-cell pieces dominate. Colours are
		/// drawn per cell, and the piece is parented, ringed and scaled like the saved and tutorial
		/// builders.
		/// </summary>
		private GameObject GenerateOptionToPlace(string namePrefix)
		{
			GameObject option = new GameObject();
			option.name = namePrefix + "Option";
			option.transform.position = new Vector3(30f, 0f, 0f);
			option.AddComponent<CircleCollider2D>().radius = 1f;
			option.GetComponent<CircleCollider2D>().isTrigger = true;
			option.tag = "Option";
			OptionScript optionScript = option.AddComponent<OptionScript>();
			int layout = UnityEngine.Random.Range(0, 6);
			// Final odds: 3 is cut back twice to 2 or 3, then half of the 1s reroll freely, giving
			// one cell 8/36, two cells 23/36 and three cells 5/36; a 3 from that last reroll is
			// kept.
			int cellCount = UnityEngine.Random.Range(1, 4);
			if (cellCount == 3)
			{
				cellCount = UnityEngine.Random.Range(2, 4);
			}
			if (cellCount == 3)
			{
				cellCount = UnityEngine.Random.Range(2, 4);
			}
			if (cellCount == 1)
			{
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					cellCount = UnityEngine.Random.Range(1, 4);
				}
				else
				{
					cellCount = 1;
				}
			}
			switch (cellCount)
			{
			case 1:
			{
				optionScript.NumberOfCellsIncluded = 1;
				GameObject cell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
				cell.transform.parent = option.transform;
				int rangeChoice = UnityEngine.Random.Range(0, 2);
				// Half the draws are capped below 4 and half reach up to maxNumberOfOption
				// (exclusive); the lower bound is 0 in Classic and 1 in other modes. For example,
				// Classic with maxNumberOfOption 7 draws from 0..3 or from 0..6.
				int colorIndex = UnityEngine.Random.Range((Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode != GamePlayModes.Classic) ? 1 : 0, (rangeChoice == 0) ? 4 : GamePlayScriptCellConnect2.Instance.maxNumberOfOption);
				cell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[colorIndex];
				cell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[colorIndex];
				cell.GetComponent<SpriteRenderer>().sortingOrder = 11;
				cell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[colorIndex].ToString();
				cell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
				cell.GetComponent<CircleCollider2D>().isTrigger = true;
				cell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
				cell.AddComponent<OptionCell>().ColorIndex = colorIndex;
				cell.AddComponent<Rigidbody2D>().gravityScale = 0f;
				cell.name = "GamePlayOptionCell 1";
				cell.GetComponent<SpriteRenderer>().sortingOrder = 15;
				cell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
				optionScript.CellsIncluded.Add(cell);
				cell.layer = optionCellLayer;
				// The layout only picks which ObjectsAtPositions slot holds the lone cell; its
				// local position is the origin in every case.
				switch (layout)
				{
				case 0:
					cell.transform.localPosition = Vector3.zero;
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						cell,
						null,
						null,
						null,
						null,
						null
					};
					break;
				case 1:
					cell.transform.localPosition = Vector3.zero;
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						cell,
						null,
						null,
						null,
						null
					};
					break;
				case 2:
					cell.transform.localPosition = Vector3.zero;
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						null,
						cell,
						null,
						null,
						null
					};
					break;
				case 3:
					cell.transform.localPosition = Vector3.zero;
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						null,
						null,
						cell,
						null,
						null
					};
					break;
				case 4:
					cell.transform.localPosition = Vector3.zero;
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						null,
						null,
						null,
						cell,
						null
					};
					break;
				case 5:
					cell.transform.localPosition = Vector3.zero;
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						null,
						null,
						null,
						null,
						cell
					};
					break;
				}
				break;
			}
			case 2:
			{
				optionScript.NumberOfCellsIncluded = 2;
				GameObject firstCell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
				firstCell.transform.parent = option.transform;
				int firstRangeChoice = UnityEngine.Random.Range(0, 2);
				int firstColorIndex = UnityEngine.Random.Range((Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode != GamePlayModes.Classic) ? 1 : 0, (firstRangeChoice == 0) ? 4 : GamePlayScriptCellConnect2.Instance.maxNumberOfOption);
				// A first index of 4 or more caps the second draw below 4 in both branches, so a
				// pair never holds two indexes of 4 or more.
				bool isHighColor = false;
				if (firstColorIndex >= 4)
				{
					isHighColor = true;
				}
				firstCell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[firstColorIndex];
				firstCell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[firstColorIndex];
				firstCell.GetComponent<SpriteRenderer>().sortingOrder = 11;
				firstCell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[firstColorIndex].ToString();
				firstCell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
				firstCell.GetComponent<CircleCollider2D>().isTrigger = true;
				firstCell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
				firstCell.AddComponent<OptionCell>().ColorIndex = firstColorIndex;
				firstCell.AddComponent<Rigidbody2D>().gravityScale = 0f;
				firstCell.name = "GamePlayOptionCell 1";
				firstCell.GetComponent<SpriteRenderer>().sortingOrder = 15;
				firstCell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
				optionScript.CellsIncluded.Add(firstCell);
				firstCell.layer = optionCellLayer;
				GameObject secondCell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
				secondCell.transform.parent = option.transform;
				int secondRangeChoice = UnityEngine.Random.Range(0, 2);
				int secondColorIndex = UnityEngine.Random.Range((Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode != GamePlayModes.Classic) ? 1 : 0, (secondRangeChoice == 0) ? 4 : ((!isHighColor) ? GamePlayScriptCellConnect2.Instance.maxNumberOfOption : 4));
				secondCell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[secondColorIndex];
				secondCell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[secondColorIndex];
				secondCell.GetComponent<SpriteRenderer>().sortingOrder = 11;
				secondCell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[secondColorIndex].ToString();
				secondCell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
				secondCell.GetComponent<CircleCollider2D>().isTrigger = true;
				secondCell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
				secondCell.AddComponent<Rigidbody2D>().gravityScale = 0f;
				secondCell.AddComponent<OptionCell>().ColorIndex = secondColorIndex;
				secondCell.name = "GamePlayOptionCell 2";
				secondCell.GetComponent<SpriteRenderer>().sortingOrder = 15;
				secondCell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
				optionScript.CellsIncluded.Add(secondCell);
				secondCell.layer = optionCellLayer;
				// Cells go to Positions[layout] and Positions[(layout + 2) % 6]: layout 4 puts the
				// first cell at 4 and the second at 0, and ObjectsAtPositions uses the same
				// indexes.
				switch (layout)
				{
				case 0:
					firstCell.transform.localPosition = OptionScript.Positions[0];
					secondCell.transform.localPosition = OptionScript.Positions[2];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						firstCell,
						null,
						secondCell,
						null,
						null,
						null
					};
					break;
				case 1:
					firstCell.transform.localPosition = OptionScript.Positions[1];
					secondCell.transform.localPosition = OptionScript.Positions[3];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						firstCell,
						null,
						secondCell,
						null,
						null
					};
					break;
				case 2:
					firstCell.transform.localPosition = OptionScript.Positions[2];
					secondCell.transform.localPosition = OptionScript.Positions[4];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						null,
						firstCell,
						null,
						secondCell,
						null
					};
					break;
				case 3:
					firstCell.transform.localPosition = OptionScript.Positions[3];
					secondCell.transform.localPosition = OptionScript.Positions[5];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						null,
						null,
						firstCell,
						null,
						secondCell
					};
					break;
				case 4:
					firstCell.transform.localPosition = OptionScript.Positions[4];
					secondCell.transform.localPosition = OptionScript.Positions[0];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						secondCell,
						null,
						null,
						null,
						firstCell,
						null
					};
					break;
				case 5:
					firstCell.transform.localPosition = OptionScript.Positions[5];
					secondCell.transform.localPosition = OptionScript.Positions[1];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						secondCell,
						null,
						null,
						null,
						firstCell
					};
					break;
				}
				break;
			}
			case 3:
			{
				// Kept so the third draw can be compared with the first two.
				int[] colorIndexes = new int[3];
				optionScript.NumberOfCellsIncluded = 3;
				GameObject firstCell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
				firstCell.transform.parent = option.transform;
				int firstRangeChoice = UnityEngine.Random.Range(0, 2);
				int firstColorIndex = UnityEngine.Random.Range((Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode != GamePlayModes.Classic) ? 1 : 0, (firstRangeChoice == 0) ? 4 : GamePlayScriptCellConnect2.Instance.maxNumberOfOption);
				bool isHighColor = false;
				if (firstColorIndex >= 4)
				{
					isHighColor = true;
				}
				colorIndexes[0] = firstColorIndex;
				firstCell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[firstColorIndex];
				firstCell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[firstColorIndex];
				firstCell.GetComponent<SpriteRenderer>().sortingOrder = 11;
				firstCell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[firstColorIndex].ToString();
				firstCell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
				firstCell.GetComponent<CircleCollider2D>().isTrigger = true;
				firstCell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
				firstCell.AddComponent<Rigidbody2D>().gravityScale = 0f;
				firstCell.AddComponent<OptionCell>().ColorIndex = firstColorIndex;
				firstCell.name = "GamePlayOptionCell 1";
				firstCell.GetComponent<SpriteRenderer>().sortingOrder = 15;
				firstCell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
				optionScript.CellsIncluded.Add(firstCell);
				firstCell.layer = optionCellLayer;
				GameObject secondCell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
				secondCell.transform.parent = option.transform;
				int secondRangeChoice = UnityEngine.Random.Range(0, 2);
				int secondColorIndex = UnityEngine.Random.Range((Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode != GamePlayModes.Classic) ? 1 : 0, (secondRangeChoice == 0) ? 4 : ((!isHighColor) ? GamePlayScriptCellConnect2.Instance.maxNumberOfOption : 4));
				// The flag can be set by either earlier cell, so across all three cells at most
				// one index is 4 or more.
				if (!isHighColor && secondColorIndex >= 4)
				{
					isHighColor = true;
				}
				colorIndexes[1] = secondColorIndex;
				secondCell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[secondColorIndex];
				secondCell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[secondColorIndex];
				secondCell.GetComponent<SpriteRenderer>().sortingOrder = 11;
				secondCell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[secondColorIndex].ToString();
				secondCell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
				secondCell.GetComponent<CircleCollider2D>().isTrigger = true;
				secondCell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
				secondCell.AddComponent<Rigidbody2D>().gravityScale = 0f;
				secondCell.AddComponent<OptionCell>().ColorIndex = secondColorIndex;
				secondCell.name = "GamePlayOptionCell 2";
				secondCell.GetComponent<SpriteRenderer>().sortingOrder = 15;
				secondCell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
				optionScript.CellsIncluded.Add(secondCell);
				secondCell.layer = optionCellLayer;
				GameObject thirdCell = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.GamePlayCell);
				thirdCell.transform.parent = option.transform;
				int thirdRangeChoice;
				int thirdColorIndex;
				// A redraw only happens when the third index equals both earlier ones, so three
				// cells never share one colour while two matching cells are allowed: 2, 2, 2 is
				// redrawn but 2, 2, 3 is kept.
				do
				{
					thirdRangeChoice = UnityEngine.Random.Range(0, 2);
					thirdColorIndex = UnityEngine.Random.Range((Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode != GamePlayModes.Classic) ? 1 : 0, (thirdRangeChoice == 0) ? 4 : ((!isHighColor) ? GamePlayScriptCellConnect2.Instance.maxNumberOfOption : 4));
				}
				while (thirdColorIndex == colorIndexes[0] && thirdColorIndex == colorIndexes[1]);
				colorIndexes[2] = thirdColorIndex;
				thirdCell.GetComponent<SpriteRenderer>().color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[thirdColorIndex];
				thirdCell.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = GamePlayScriptCellConnect2.Instance.GamePlayCellColors[thirdColorIndex];
				thirdCell.GetComponent<SpriteRenderer>().sortingOrder = 11;
				thirdCell.transform.GetChild(0).GetComponent<exSpriteFont>().text = GamePlayScriptCellConnect2.Instance.GamePlayNumbers[thirdColorIndex].ToString();
				thirdCell.transform.localScale = new Vector3(0.768f, 0.768f, 1f);
				thirdCell.GetComponent<CircleCollider2D>().isTrigger = true;
				thirdCell.GetComponent<CircleCollider2D>().radius = optionCellRadius;
				thirdCell.AddComponent<Rigidbody2D>().gravityScale = 0f;
				thirdCell.AddComponent<OptionCell>().ColorIndex = thirdColorIndex;
				thirdCell.name = "GamePlayOptionCell 3";
				thirdCell.GetComponent<SpriteRenderer>().sortingOrder = 15;
				thirdCell.transform.GetChild(0).GetComponent<SetSortingOrder>().SortingOrder = 16;
				optionScript.CellsIncluded.Add(thirdCell);
				thirdCell.layer = optionCellLayer;
				// Cells go to Positions[layout], Positions[(layout + 2) % 6] and Positions[(layout
				// + 4) % 6]: layout 5 uses 5, 1 and 3, alternate slots, matching the entries in
				// ObjectsAtPositions.
				switch (layout)
				{
				case 0:
					firstCell.transform.localPosition = OptionScript.Positions[0];
					secondCell.transform.localPosition = OptionScript.Positions[2];
					thirdCell.transform.localPosition = OptionScript.Positions[4];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						firstCell,
						null,
						secondCell,
						null,
						thirdCell,
						null
					};
					break;
				case 1:
					firstCell.transform.localPosition = OptionScript.Positions[1];
					secondCell.transform.localPosition = OptionScript.Positions[3];
					thirdCell.transform.localPosition = OptionScript.Positions[5];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						firstCell,
						null,
						secondCell,
						null,
						thirdCell
					};
					break;
				case 2:
					firstCell.transform.localPosition = OptionScript.Positions[2];
					secondCell.transform.localPosition = OptionScript.Positions[4];
					thirdCell.transform.localPosition = OptionScript.Positions[0];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						thirdCell,
						null,
						firstCell,
						null,
						secondCell,
						null
					};
					break;
				case 3:
					firstCell.transform.localPosition = OptionScript.Positions[3];
					secondCell.transform.localPosition = OptionScript.Positions[5];
					thirdCell.transform.localPosition = OptionScript.Positions[1];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						thirdCell,
						null,
						firstCell,
						null,
						secondCell
					};
					break;
				case 4:
					firstCell.transform.localPosition = OptionScript.Positions[4];
					secondCell.transform.localPosition = OptionScript.Positions[0];
					thirdCell.transform.localPosition = OptionScript.Positions[2];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						secondCell,
						null,
						thirdCell,
						null,
						firstCell,
						null
					};
					break;
				case 5:
					firstCell.transform.localPosition = OptionScript.Positions[5];
					secondCell.transform.localPosition = OptionScript.Positions[1];
					thirdCell.transform.localPosition = OptionScript.Positions[3];
					optionScript.ObjectsAtPositions = new GameObject[]
					{
						null,
						secondCell,
						null,
						thirdCell,
						null,
						firstCell
					};
					break;
				}
				break;
			}
			}
			// Same ring rule as the saved and tutorial builders: only pieces with more than one
			// cell get one.
			if (optionScript.NumberOfCellsIncluded > 1)
			{
				GameObject myRing = (GameObject)UnityEngine.Object.Instantiate(GamePlayScriptCellConnect2.Instance.OptionRing);
				myRing.transform.position = option.transform.position;
				myRing.transform.parent = option.transform;
				optionScript.MyRing = myRing;
				optionScript.SetRing();
			}
			// Scaling is applied after the children are attached, so the cells and the ring scale
			// with the piece.
			if (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Extreme)
			{
				option.transform.localScale = option.transform.localScale * 1.341146f;
			}
			GamePlayScriptCellConnect2.RefreshBoardObjects();
			return option;
		}

		/// <summary>
		/// Replaces one missing piece. It picks the first of "1_Option", "2_Option" and "3_Option"
		/// not held by any live entry, builds a random piece with that prefix, stores it in entry 0
		/// with slot index 0, and lets the fix-up method slide and save. When all three names are
		/// present, optionNumber keeps its initial 1 and another "1_" piece is built.
		/// </summary>
		public void GenerateOptionSetsOnlyOne()
		{
			int optionNumber = 1;
			GameObject newOption = null;
			List<string> existingNames = new List<string>();
			// Null entries are skipped and repeated names are collected once.
			for (int i = 0; i < 3; i++)
			{
				if (GamePlayScriptCellConnect2.Instance.GeneratedOptions[i] != null && !existingNames.Contains(GamePlayScriptCellConnect2.Instance.GeneratedOptions[i].name))
				{
					existingNames.Add(GamePlayScriptCellConnect2.Instance.GeneratedOptions[i].name);
				}
			}
			if (!existingNames.Contains("1_Option"))
			{
				optionNumber = 1;
			}
			else if (!existingNames.Contains("2_Option"))
			{
				optionNumber = 2;
			}
			else if (!existingNames.Contains("3_Option"))
			{
				optionNumber = 3;
			}
			if (optionNumber == 1)
			{
				// Every branch writes entry 0 of GeneratedOptions, whichever name was chosen.
				GamePlayScriptCellConnect2.Instance.GeneratedOptions[0] = (newOption = this.GenerateOptionToPlace("1_"));
			}
			else if (optionNumber == 2)
			{
				GamePlayScriptCellConnect2.Instance.GeneratedOptions[0] = (newOption = this.GenerateOptionToPlace("2_"));
			}
			else if (optionNumber == 3)
			{
				GamePlayScriptCellConnect2.Instance.GeneratedOptions[0] = (newOption = this.GenerateOptionToPlace("3_"));
			}
			newOption.GetComponent<OptionScript>().IndexOfPosition = 0;
			if (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Extreme)
			{
				// The new piece starts from the same off-screen point as a first-time slide-in;
				// the MoveTo in the fix-up method carries it to slot 0.
				newOption.transform.position = new Vector3(-10f, -9.9f, 0f);
			}
			else
			{
				newOption.transform.position = new Vector3(-10f, optionsYPosInClassic, 0f);
			}
			// Called with false so the full path runs: slot indices are fixed, every piece slides
			// to its slot and a save is scheduled.
			this.CheckAndRemoveAnyMultipleInstancesAndPlaceOptionsProperly(false);
			base.StopCoroutine("CheckForMoves");
			base.StartCoroutine("CheckForMoves");
		}

		/// <summary>
		/// For each null entry, a leftover object carrying that entry's name is destroyed and a new
		/// piece is generated. That refill calls back into this method with false, so the nested
		/// call does the placing and saving and this outer call stops after the loop. Otherwise
		/// slot indices are reconciled, and unless IsGeneratedOptionSets is true the pieces are
		/// moved and saved.
		/// </summary>
		public void CheckAndRemoveAnyMultipleInstancesAndPlaceOptionsProperly(bool IsGeneratedOptionSets = false)
		{
			int regenerated = 0;
			for (int i = 0; i < GamePlayScriptCellConnect2.Instance.GeneratedOptions.Length; i++)
			{
				if (GamePlayScriptCellConnect2.Instance.GeneratedOptions[i] == null)
				{
					switch (i)
					{
					case 0:
						// GameObject.Find only returns active objects, so an inactive leftover
						// with this name is not removed here.
						if (GameObject.Find("1_Option"))
						{
							UnityEngine.Object.Destroy(GameObject.Find("1_Option"));
						}
						break;
					case 1:
						if (GameObject.Find("2_Option"))
						{
							UnityEngine.Object.Destroy(GameObject.Find("2_Option"));
						}
						break;
					case 2:
						if (GameObject.Find("3_Option"))
						{
							UnityEngine.Object.Destroy(GameObject.Find("3_Option"));
						}
						break;
					}
					regenerated = 1;
					this.GenerateOptionSetsOnlyOne();
				}
			}
			if (regenerated == 1)
			{
				return;
			}
			// Entry 0 is treated as owning slot 0; if another entry also claims 0, entries 1 and 2
			// are renumbered. Indexes [0, 0, 2] become [0, 1, 2], and [0, 1, 0] become [0, 2, 1].
			if (GamePlayScriptCellConnect2.Instance.GeneratedOptions[1].GetComponent<OptionScript>().IndexOfPosition == 0)
			{
				GamePlayScriptCellConnect2.Instance.GeneratedOptions[1].GetComponent<OptionScript>().IndexOfPosition = 1;
				GamePlayScriptCellConnect2.Instance.GeneratedOptions[2].GetComponent<OptionScript>().IndexOfPosition = 2;
			}
			else if (GamePlayScriptCellConnect2.Instance.GeneratedOptions[2].GetComponent<OptionScript>().IndexOfPosition == 0)
			{
				GamePlayScriptCellConnect2.Instance.GeneratedOptions[2].GetComponent<OptionScript>().IndexOfPosition = 1;
				GamePlayScriptCellConnect2.Instance.GeneratedOptions[1].GetComponent<OptionScript>().IndexOfPosition = 2;
			}
			// Restored sets stop here; GenerateOptionSets has already started their slide and
			// scheduled their save.
			if (IsGeneratedOptionSets)
			{
				return;
			}
			// Each live piece tweens over 0.3 s to the mode's position for its slot index; an
			// index outside 0..2 leaves the target at the world origin.
			for (int j = 0; j < GamePlayScriptCellConnect2.Instance.GeneratedOptions.Length; j++)
			{
				if (GamePlayScriptCellConnect2.Instance.GeneratedOptions[j] != null)
				{
					Vector3 position = Vector3.zero;
					if (GamePlayScriptCellConnect2.Instance.GeneratedOptions[j].GetComponent<OptionScript>().IndexOfPosition == 1)
					{
						position = ((Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode != GamePlayModes.Extreme) ? DragAndMatchScript.Instance.ClassicOptionPositions[1] : DragAndMatchScript.Instance.ExtremeOptionPositions[1]);
					}
					else if (GamePlayScriptCellConnect2.Instance.GeneratedOptions[j].GetComponent<OptionScript>().IndexOfPosition == 0)
					{
						position = ((Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode != GamePlayModes.Extreme) ? DragAndMatchScript.Instance.ClassicOptionPositions[0] : DragAndMatchScript.Instance.ExtremeOptionPositions[0]);
					}
					else if (GamePlayScriptCellConnect2.Instance.GeneratedOptions[j].GetComponent<OptionScript>().IndexOfPosition == 2)
					{
						position = ((Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode != GamePlayModes.Extreme) ? DragAndMatchScript.Instance.ClassicOptionPositions[2] : DragAndMatchScript.Instance.ExtremeOptionPositions[2]);
					}
					iTween.MoveTo(GamePlayScriptCellConnect2.Instance.GeneratedOptions[j], position, 0.3f);
				}
			}
			// Delayed by a second like the save in GenerateOptionSets.
			base.Invoke("SaveOptions", 1f);
		}

		private void SaveOptions()
		{
			// The pieces still alive are saved in slot order into the current mode's list, in the
			// form that CreateSavedOptionObject reads back.
			List<OptionProperties> savedOptions = (Singleton<GUtilityForCellConnect2>.Me.CurrentGamePlayMode == GamePlayModes.Classic) ? Singleton<GUtilityForCellConnect2>.Me.PProgress.OptionsForClassic : Singleton<GUtilityForCellConnect2>.Me.PProgress.OptionsForExtreme;
			// The list in PProgress is emptied and refilled in place, so the progress object holds
			// the new data as soon as this returns.
			savedOptions.Clear();
			foreach (GameObject option in GamePlayScriptCellConnect2.Instance.GeneratedOptions)
			{
				if (option != null)
				{
					OptionScript optionScript = option.GetComponent<OptionScript>();
					OptionProperties property = new OptionProperties();
					property.IndexOfPosition = optionScript.IndexOfPosition;
					property.NumberOfCells = optionScript.NumberOfCellsIncluded;
					// One entry per ObjectsAtPositions slot keeps both lists parallel and six long
					// for pieces built in this class, with -1 and a zero vector for empty slots.
					// Local positions are stored, so a restore does not depend on where the piece
					// stood.
					foreach (GameObject cell in optionScript.ObjectsAtPositions)
					{
						property.ColorIndexesAtPosition.Add((cell != null) ? cell.GetComponent<OptionCell>().ColorIndex : -1);
						property.ColorObjectsPositions.Add((cell != null) ? cell.transform.localPosition : Vector3.zero);
					}
					savedOptions.Add(property);
				}
			}
		}

		/// <summary>
		/// Started by name so StopCoroutine("CheckForMoves") can cancel a pending check; each
		/// restart pushes the check back to 1.5 s after the latest refill.
		/// </summary>
		private IEnumerator CheckForMoves()
		{
			yield return new WaitForSeconds(1.5f);
			GamePlayScriptCellConnect2.Instance.CheckIfMovePossible();
			yield break;
		}

		/// <summary>
		/// Removes every object tagged "Option", including ones not held in GeneratedOptions.
		/// Destruction is deferred to the end of the frame, so the objects stay findable until
		/// then.
		/// </summary>
		private void DestroyOptions()
		{
			foreach (GameObject option in GameObject.FindGameObjectsWithTag("Option"))
			{
				UnityEngine.Object.Destroy(option);
			}
		}
	}
}
