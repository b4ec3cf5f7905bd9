using System;
using System.Collections.Generic;
using UnityEngine;

namespace CellConnect2
{
	/// <summary>
	/// One saved piece. Entry i of each list is slot i of the piece: the cell's colour index, -1
	/// for an empty slot, and the cell's local position.
	/// </summary>
	[Serializable]
	public class OptionProperties
	{
		public int IndexOfPosition;

		public int NumberOfCells;

		public List<int> ColorIndexesAtPosition = new List<int>();

		public List<Vector3> ColorObjectsPositions = new List<Vector3>();
	}
}
