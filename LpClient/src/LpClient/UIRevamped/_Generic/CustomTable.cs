/*
 * Lays out a table's direct children in rows and columns sized from each child's own bounds.
 * Reposition() builds the child list and runs two passes over it. The first pass measures every
 * child, through ISizeable where present or widget bounds otherwise, and grows per-column and
 * per-row bounds. The second places each child inside its column and row using cell alignment and
 * padding. If the pivot is not top-left, a last pass shifts all children by the table's measured
 * size; the parameterless Reposition then keeps the table within its panel and raises
 * onReposition.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Utility;

namespace LpClient.UIRevamped._Generic
{
    /// <summary>
    ///     Getting the posibility to reposition cells at a custom position and to specify the size of the uiWidget at
    ///     bounds calculation. There is the possibility to inherit from ISizeable.
    ///     To simplify thinks it is good to use UiPanels to wrap the cells. Like mentioned in ISizeable the bounds
    ///     will be calculated by their children then.
    /// </summary>
    /// <remarks>
    ///     Set fixedHeight mostly to false.
    /// </remarks>
    public class CustomTable : UITable
    {
        /// <summary>
        /// ContextMenu lets the layout be run from the inspector.
        /// </summary>
        [ContextMenu("Execute")]
        public override void Reposition()
        {
            // Init runs only while playing, once, on an active table.
            if (Application.isPlaying && !mInitDone && NGUITools.GetActive(this))
            {
                Init();
            }

            // Clears the inherited pending-reposition flag.
            mReposition = false;

            var myTrans = transform;

            // Children come from GetDirectChildrenIncludeInactive and are wrapped without an
            // ISizeable, so the lookup below uses each child's own component.
            var sizeableTransforms = transform.GetDirectChildrenIncludeInactive().Select(t => new SizeableTransform { Transform = t } ).ToList();

            if (sizeableTransforms.Count > 0)
            {
                Reposition(sizeableTransforms);
            }

            // Runs after layout, so constraining and scrollbar updates see the new positions.
            if (keepWithinPanel && mPanel != null)
            {
                mPanel.ConstrainTargetToBounds(myTrans, true);
                var drag = mPanel.GetComponent<UIScrollView>();

                if (drag != null)
                {
                    drag.UpdateScrollbars(true);
                }
            }

            if (onReposition != null)
            {
                onReposition();
            }
        }

        /// <summary>
        /// Arranges the specified list in actual positions. Ignoring DRVEVAMP-11775 related children count (child.transform.childCount);.
        /// </summary>
        /// <param name="children">List of objects containing a tranform.</param>
        public void Reposition(IList<SizeableTransform> children)
        {
            float acc_Width = 0f;
            float acc_Height = 0f;
            // One more row than the count of full rows, so a partial last row fits: 5 children in
            // 2 columns give 3 rows, and 4 children also give 3. With columns 0, every child goes
            // into one row of Count cells.
            var rows = columns > 0 ? children.Count / columns + 1 : 1;
            var additionalRow = columns > 0 ? columns : children.Count;
            var allBounds = new Bounds[rows, additionalRow];
            // Bounds per column; lineHeight below holds bounds per row. Array elements start as
            // zero-size bounds at the origin, so every encapsulated result also contains the
            // origin.
            var lineWidth = new Bounds[additionalRow];
            var lineHeight = new Bounds[rows];

            var index = 0;
            var row = 0;

            for (int i = 0, iterations = children.Count; i < iterations; i++)
            {
                Transform trans = children[i].Transform;
                // A preset ISizeable wins over one found on the transform; without either, the
                // child's widget bounds are used.
                ISizeable sizeeble = children[i].Sizeable;
                if (sizeeble == null)
                {
                    sizeeble = trans.GetComponent<ISizeable>();
                }
                var bounds = new Bounds();
                if (sizeeble != null)
                {
                    bounds = sizeeble.GetBounds();
                }
                else
                {
                    // Inactive content is not considered, so an inactive child without ISizeable
                    // measures as empty bounds at the origin yet still takes a cell.
                    bounds = NGUIMathExtra.CalculateRelativeWidgetBounds(trans, false);
                }
                // Measured bounds are in the child's local space, so they are scaled to match the
                // child's size in the table.
                Vector3 scale = trans.localScale;
                bounds.min = Vector3.Scale(bounds.min, scale);
                bounds.max = Vector3.Scale(bounds.max, scale);
                allBounds[row, index] = bounds;
                lineWidth[index].Encapsulate(bounds);
                lineHeight[row].Encapsulate(bounds);

                if (++index >= columns && columns > 0)
                {
                    index = 0;
                    row++;
                }
            }

            index = 0;
            row = 0;

            // Cell alignment as a 0..1 fraction on each axis, with 0 for left or bottom and 1 for
            // right or top.
            Vector2 pivotOffset = NGUIMath.GetPivotOffset(cellAlignment);

            for (int i = 0, iterations = children.Count; i < iterations; i++)
            {
                Transform t = children[i].Transform;
                Bounds bounds = allBounds[row, index];
                Bounds linebounds = lineWidth[index];
                Bounds lineheightbounds = lineHeight[row];
                Vector3 pos = t.localPosition;
                // extents.x minus center.x equals -min.x, so the cell's left edge lands at
                // acc_Width.
                pos.x = acc_Width + bounds.extents.x - bounds.center.x;
                // The Lerp term is cell width minus column width, usually negative, so subtracting
                // it moves the cell right by that gap times the alignment. For example, a 100-wide
                // column with a 60-wide cell and centred alignment shifts the cell 20, and
                // padding.x is added on top.
                pos.x -= Mathf.Lerp(0f, bounds.max.x - bounds.min.x - linebounds.max.x + linebounds.min.x, pivotOffset.x) - padding.x;
                if (direction == Direction.Down)
                {
                    // -extents.y - center.y equals -max.y, so the top edge sits at -acc_Height.
                    // Bottom alignment moves the cell down by row height minus cell height, top
                    // alignment by nothing, and padding.y pushes it down.
                    pos.y = -acc_Height - bounds.extents.y - bounds.center.y;
                    pos.y += Mathf.Lerp(bounds.max.y - bounds.min.y - lineheightbounds.max.y + lineheightbounds.min.y, 0f, pivotOffset.y) - padding.y;
                }
                else
                {
                    // Mirrors the downward case: the bottom edge sits at acc_Height, and alignment
                    // and padding move the cell up.
                    pos.y = acc_Height + bounds.extents.y - bounds.center.y;
                    pos.y -= Mathf.Lerp(0f, bounds.max.y - bounds.min.y - lineheightbounds.max.y + lineheightbounds.min.y, pivotOffset.y) - padding.y;
                }

                // Advances by the whole column width plus padding on both sides, so columns line
                // up across rows.
                acc_Width += linebounds.size.x + padding.x * 2f;
                t.localPosition = pos;

                // At each row break x restarts and y advances by the row height plus double
                // padding.
                if (++index >= columns && columns > 0)
                {
                    index = 0;
                    row++;
                    acc_Width = 0f;
                    acc_Height += lineheightbounds.size.y + padding.y*2f;
                }
            }
            // The layout above grows right and down from the origin, which matches a top-left
            // pivot; other pivots shift every child afterwards.
            if (pivot != UIWidget.Pivot.TopLeft)
            {
                pivotOffset = NGUIMath.GetPivotOffset(pivot);

                float accWith = 0f;
                float accHeight = 0f;

                // Measured over this transform's active hierarchy after the new positions are set.
                Bounds bounds = NGUIMathExtra.CalculateRelativeWidgetBounds(transform);

                // Example: pivot Center and bounds of 200 by 100 give accWith 100 and accHeight
                // -50, moving children 100 left and 50 up.
                accWith = Mathf.Lerp(0f, bounds.size.x, pivotOffset.x);
                accHeight = Mathf.Lerp(-bounds.size.y, 0f, pivotOffset.y);

                var myTrans = transform;
                // Iterates every direct child of this transform, whatever list was passed in.
                for (int i = 0; i < myTrans.childCount; i++)
                {
                    Transform t = myTrans.GetChild(i);
                    // Children with SpringPosition get their target moved instead of their
                    // position, so an animated move ends at the shifted spot.
                    SpringPosition sp = t.GetComponent<SpringPosition>();
                    if (sp != null)
                    {
                        sp.target.x -= accWith;
                        sp.target.y -= accHeight;
                    }
                    else
                    {
                        Vector3 pos = t.localPosition;
                        pos.x -= accWith;
                        pos.y -= accHeight;
                        t.localPosition = pos;
                    }
                }
            }
        }
    }
}
