/*
 * Holds the colour index of one cell placed in a piece's slot.
 */
using UnityEngine;

namespace CellConnect2
{
	public class OptionCell : MonoBehaviour
	{
		public int ColorIndex;
	}
}
