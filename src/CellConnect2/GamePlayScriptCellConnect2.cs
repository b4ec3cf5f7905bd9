using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CellConnect2
{
	/// <summary>
	/// The game script: it holds the pieces on offer and what they are built from, sets the game
	/// going and checks whether any piece still fits on the board.
	/// </summary>
	public class GamePlayScriptCellConnect2 : MonoBehaviour
	{
		public static GamePlayScriptCellConnect2 Instance;

		/// <summary>Raised when no piece on offer fits on the board: the game is over.</summary>
		public static event Action DestroyOptionsPresent;

		/// <summary>The board's cells, as RefreshBoardObjects last read them.</summary>
		private static List<GameObject> BoardObjects = new List<GameObject>();

		public GameObject[] GeneratedOptions = new GameObject[3];

		/// <summary>The pieces kept for an undo.</summary>
		public List<OptionProperties> UndoOptions = new List<OptionProperties>();

		public GameObject GamePlayCell;

		public GameObject OptionRing;

		public Color[] GamePlayCellColors;

		/// <summary>The number shown for each colour index.</summary>
		public int[] GamePlayNumbers;

		public int maxNumberOfOption;

		public Camera GamePlayCamera;

		private void Awake()
		{
			GamePlayScriptCellConnect2.Instance = this;
		}

		private void Start()
		{
			OptionsManager.Instance.GenerateOptionSets(Singleton<GUtilityForCellConnect2>.Me.PProgress.IsTutorial);
		}

		public IEnumerator StartTutorial(float delay)
		{
			yield return new WaitForSeconds(delay);
			OptionsManager.Instance.MoveGeneratedOptionsForTutorial();
		}

		public static void RefreshBoardObjects()
		{
			GamePlayScriptCellConnect2.BoardObjects = new List<GameObject>(GameObject.FindGameObjectsWithTag("BoardCell"));
		}

		public void CheckIfMovePossible()
		{
			foreach (GameObject option in this.GeneratedOptions)
			{
				if (option != null && GamePlayScriptCellConnect2.Fits(option.GetComponent<OptionScript>().CellsIncluded))
				{
					return;
				}
			}
			if (GamePlayScriptCellConnect2.DestroyOptionsPresent != null)
			{
				GamePlayScriptCellConnect2.DestroyOptionsPresent();
			}
		}

		/// <summary>
		/// A piece fits where, with its first cell on a free board cell, each other cell, offset
		/// from the first as in the piece, also lands on a free board cell. A board cell is free
		/// while nothing is parented under it.
		/// </summary>
		private static bool Fits(List<GameObject> cells)
		{
			foreach (GameObject anchor in GamePlayScriptCellConnect2.BoardObjects)
			{
				bool fits = true;
				foreach (GameObject cell in cells)
				{
					Vector3 target = anchor.transform.position + cell.transform.localPosition - cells[0].transform.localPosition;
					fits = fits && GamePlayScriptCellConnect2.BoardObjects.Exists(b => b.transform.childCount == 0 && Vector3.Distance(b.transform.position, target) < 0.1f);
				}
				if (fits)
				{
					return true;
				}
			}
			return false;
		}
	}
}
