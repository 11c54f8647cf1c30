/*
 * A carousel whose items are added from code: AddChilds, Count and an indexer.
 */
namespace Alpha
{
	public class CarrouselListBox : CarrouselMenu
	{
		public int Count
		{
			get { return _items.Count; }
		}

		public KGUI this[int index]
		{
			get { return _items[index]; }
		}

		/// <summary>
		/// Appends the items, in order, and places them around the selection.
		/// </summary>
		public void AddChilds(params KGUI[] childs)
		{
			foreach (KGUI child in childs)
			{
				child.transform.SetParent(transform, false);
				_items.Add(child);
			}
			CorrectSelection();
		}
	}
}
