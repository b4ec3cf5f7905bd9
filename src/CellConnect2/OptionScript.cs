using System.Collections.Generic;
using UnityEngine;

namespace CellConnect2
{
	/// <summary>
	/// One piece on offer: its slot on screen and the cells in its six slots.
	/// </summary>
	public class OptionScript : MonoBehaviour
	{
		/// <summary>
		/// The six slot offsets around the piece's centre, 60 degrees a slot, slot 0 at the top
		/// and going clockwise. Cells in slots i and i+2 touch, 0.768 apart (a cell's local
		/// scale), so the radius is 0.768/sqrt(3).
		/// </summary>
		public static Vector3[] Positions = new Vector3[]
		{
			new Vector3(0f, 0.443405f, 0f),
			new Vector3(0.384f, 0.2217025f, 0f),
			new Vector3(0.384f, -0.2217025f, 0f),
			new Vector3(0f, -0.443405f, 0f),
			new Vector3(-0.384f, -0.2217025f, 0f),
			new Vector3(-0.384f, 0.2217025f, 0f)
		};

		public int IndexOfPosition;

		public int NumberOfCellsIncluded;

		public GameObject[] ObjectsAtPositions;

		public List<GameObject> CellsIncluded = new List<GameObject>();

		public GameObject MyRing;

		/// <summary>
		/// Turns the ring to join the cells: to 60 degrees times the lowest slot s such that s and
		/// s+2 both hold a cell.
		/// </summary>
		public void SetRing()
		{
			for (int s = 0; s < 6; s++)
			{
				if (this.ObjectsAtPositions[s] != null && this.ObjectsAtPositions[(s + 2) % 6] != null)
				{
					this.MyRing.transform.localEulerAngles = new Vector3(0f, 0f, 60f * s);
					return;
				}
			}
		}
	}
}
