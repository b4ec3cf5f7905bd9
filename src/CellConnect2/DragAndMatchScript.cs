using UnityEngine;

namespace CellConnect2
{
	public class DragAndMatchScript : MonoBehaviour
	{
		public static DragAndMatchScript Instance;

		/// <summary>The three slots of the pieces on offer in Classic, at y -5.9.</summary>
		public Vector3[] ClassicOptionPositions;

		/// <summary>The three slots of the pieces on offer in Extreme, at y -9.9.</summary>
		public Vector3[] ExtremeOptionPositions;

		private void Awake()
		{
			DragAndMatchScript.Instance = this;
		}
	}
}
