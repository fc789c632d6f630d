/*
 * Resizes this object's UIWidget to enclose other widgets. This happens every frame, also in edit
 * mode, when AlwaysUpdate is set and both Target and the own widget exist. With UseManualChildren
 * set, it first recalculates the active nested AutoFit children, then merges the bounds of the
 * active FittingChildren measured relative to this transform's parent. Otherwise it measures
 * Target's active children.
 */
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
	[ExecuteInEditMode]
	public class AutoFit : MonoBehaviour
	{
		public UIWidget Target;

		public UIWidget[] FittingChildren;

		public AutoFit[] AutoFitChildren;

		public bool UseManualChildren;

		public bool AlwaysUpdate = true;

		protected UIWidget SelfWidget;

		protected virtual void Awake()
		{
			this.SelfWidget = base.GetComponent<UIWidget>();
		}

		protected virtual void Update()
		{
			if (this.AlwaysUpdate && !(this.Target == null) && !(this.SelfWidget == null))
			{
				this.RecalculateBounds();
			}
		}

		public virtual void RecalculateBounds()
		{
			// A default Bounds starts at the origin with zero size, so the manual path's result
			// always includes the origin.
			Bounds bounds = default(Bounds);
			if (this.UseManualChildren)
			{
				// Nested AutoFits are updated first, so any of their widgets listed in
				// FittingChildren are measured at their new sizes.
				foreach (AutoFit autoFit in this.AutoFitChildren)
				{
					if (autoFit.isActiveAndEnabled)
					{
						autoFit.RecalculateBounds();
					}
				}
				UIWidget[] fittingChildren = this.FittingChildren;
				for (int j = 0; j < fittingChildren.Length; j++)
				{
					UIWidget widget = fittingChildren[j];
					if (widget.isActiveAndEnabled)
					{
						bounds.Encapsulate(widget.CalculateBounds(base.transform.parent));
					}
				}
			}
			else
			{
				bounds = NGUIMathExtra.CalculateRelativeWidgetBoundsActiveChildren(this.Target.transform);
			}
			// Converts center and extents into the bottom-left corner and full size that SetRect
			// takes. For example, center (10, 0) with extents (50, 20) gives x -40, y -20, width
			// 100 and height 40.
			float x = bounds.center.x - bounds.extents.x;
			float y = bounds.center.y - bounds.extents.y;
			float width = bounds.extents.x * 2f;
			float height = bounds.extents.y * 2f;
			// Covers calls that arrive before this component's Awake, such as from a parent
			// AutoFit.
			if (this.SelfWidget == null)
			{
				this.SelfWidget = base.GetComponent<UIWidget>();
			}
			this.SelfWidget.SetRect(x, y, width, height);
		}
	}
}
