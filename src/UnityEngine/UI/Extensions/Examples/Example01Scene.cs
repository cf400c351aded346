/*
 * Builds twenty cells, "Cell 0" to "Cell 19", in Start and passes the list to the serialized
 * scroll view's UpdateData.
 */
using System.Linq;
using UnityEngine;

namespace UnityEngine.UI.Extensions.Examples {
	public class Example01Scene : MonoBehaviour {
		[SerializeField]
		private Example01ScrollView scrollView;

		private void Start() {
			var cells = Enumerable.Range (0, 20).Select (i => new Example01CellDto () {
				Message = "Cell " + i
			}).ToList();

			scrollView.UpdateData (cells);
		}
	}
}
