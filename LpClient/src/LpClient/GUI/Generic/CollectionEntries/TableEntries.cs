/*
 * Lays out collection entries in a grid. Each DisplayAdditional call instantiates EntryPrefab
 * under this object, passes it the datum and places it in the next cell in row-major order. A
 * running index decides the cell; Awake and ClearEntries reset it, so the entries must be cleared
 * for a new display to start again at the origin.
 */
using UnityEngine;

namespace LpClient.GUI.Generic.CollectionEntries
{
    public class TableEntries : AbstractCollectionEntries
    {
        public int RowCount =2;
        public int ColumnCount=2;
        public float CellWidth =200;
        public float CellHeight =200;
		public bool IsVerticallyInversed;

        private Vector3 _nextPos;
        private Vector3 _originPosition;
        private int _lastIndex;

        public TableEntries()
		{
			
		}

        void Awake()
        {
            _originPosition = Vector3.zero;
            _lastIndex = 0;
        }

        public override GameObject DisplayAdditional(object datum)
        {
            GameObject newEntry = NGUITools.AddChild(gameObject, EntryPrefab);

            // Column is the index modulo ColumnCount and row is the index divided by ColumnCount.
            // With ColumnCount 2 and 200-unit cells, index 3 lands at x 200 in row 1, and that row
            // goes up by 200, or down when IsVerticallyInversed is set.
            _nextPos.x = _originPosition.x + (_lastIndex % ColumnCount) * CellWidth;
            if(!IsVerticallyInversed)
			{
				_nextPos.y = _originPosition.y + (_lastIndex / ColumnCount) * CellHeight;
			}
			else
			{
				_nextPos.y = _originPosition.y - (_lastIndex / ColumnCount) * CellHeight;
			}

            var iCollectionEntry = newEntry.GetComponent<ICollectionEntry>();
            iCollectionEntry.DisplayData(datum);
            newEntry.transform.localPosition = _nextPos;

            _lastIndex++;
            return newEntry;
        }

        public override void ClearEntries()
        {
            base.ClearEntries();
            _lastIndex = 0;
        }


    }

}
