using UnityEngine;

namespace CellConnect2
{
	/// <summary>
	/// Applies SortingOrder to the renderer on its own object when it starts.
	/// </summary>
	public class SetSortingOrder : MonoBehaviour
	{
		public int SortingOrder;

		private void Start()
		{
			base.GetComponent<Renderer>().sortingOrder = this.SortingOrder;
		}
	}
}
