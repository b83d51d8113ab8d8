using System;
using System.Collections;
using System.Windows.Forms;

namespace CryptoSearch {
	/// <summary>
	/// This class is an implementation of the 'IComparer' interface.
	/// </summary>
	public class ListViewColumnSorter : IComparer {
		/// <summary>
		/// Specifies the column to be sorted
		/// </summary>
		private int ColumnToSort;
		/// <summary>
		/// Specifies the order in which to sort (i.e. 'Ascending').
		/// </summary>
		private SortOrder OrderOfSort;
		/// <summary>
		/// Case insensitive comparer object
		/// </summary>
		private CaseInsensitiveComparer ObjectCompare;

		/// <summary>
		/// Class constructor.  Initializes various elements
		/// </summary>
		public ListViewColumnSorter() {
			// Initialize the column to '0'
			ColumnToSort = 0;

			// Initialize the sort order to 'none'
			OrderOfSort = SortOrder.None;

			// Initialize the CaseInsensitiveComparer object
			ObjectCompare = new CaseInsensitiveComparer();
		}

		/// <summary>
		/// This method is inherited from the IComparer interface.  It compares the two objects passed using a case insensitive comparison.
		/// </summary>
		/// <param name="x">First object to be compared</param>
		/// <param name="y">Second object to be compared</param>
		/// <returns>The result of the comparison. "0" if equal, negative if 'x' is less than 'y' and positive if 'x' is greater"y'</returns>
		public int Compare(Object x, Object y) {
			// Both arguments must be ListViewItem, or the casts throw. SortColumn must also be a
			// valid subitem index for both items, or the SubItems indexer throws.
			int result;
			var listviewX = (ListViewItem) x;
			var listviewY = (ListViewItem) y;

			// Compare the two items
			result = ObjectCompare.Compare(listviewX.SubItems[ColumnToSort].Text, listviewY.SubItems[ColumnToSort].Text);

			// Calculate correct return value based on object comparison
			if (OrderOfSort == SortOrder.Ascending) {
				// Ascending sort is selected, return normal result of compare operation
				return result;
			}
			// Items compare as case-insensitive text, so "10" sorts before "9" because '1' < '9'.
			// Descending only flips the sign of that text result.
			if (OrderOfSort == SortOrder.Descending) {
				// Descending sort is selected, return negative result of compare operation
				return (-result);
			}
			// With SortOrder.None every pair compares equal, so no order is imposed.
			return 0;
		}

		/// <summary>
		/// Gets or sets the number of the column to which to apply the sorting operation (Defaults to '0').
		/// </summary>
		public int SortColumn {
			// The value is not range-checked here. It is only used when Compare runs.
			set { ColumnToSort = value; }
			get { return ColumnToSort; }
		}

		/// <summary>
		/// Gets or sets the order of sorting to apply (for example, 'Ascending' or 'Descending').
		/// </summary>
		public SortOrder Order {
			set { OrderOfSort = value; }
			get { return OrderOfSort; }
		}
	}
}
