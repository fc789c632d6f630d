/*
 * Each frame, also in edit mode, it copies Target's width and height onto this object's UIWidget,
 * falling back to the parent's UIWidget when Target is unset. The copy happens only when Target's
 * size differs from the last size copied, and the widget is then marked dirty.
 */
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
	[ExecuteInEditMode]
	public class AutoSameSize : MonoBehaviour
	{
		public UIWidget Target;

		/// <summary>
		/// Last copied size. Both start at zero, so the first non-zero Target size is copied.
		/// </summary>
		private int _lastWidth;

		private int _lastHeight;

		private void Awake()
		{
		}

		private void Update()
		{
			if (this.Target == null && base.transform.parent != null)
			{
				this.Target = base.transform.parent.GetComponent<UIWidget>();
			}
			if (this.Target != null)
			{
				UIWidget selfWidget = base.GetComponent<UIWidget>();
				if (selfWidget != null && (this.Target.width != this._lastWidth || this.Target.height != this._lastHeight))
				{
					selfWidget.SetDimensions(this.Target.width, this.Target.height);
					selfWidget.SetDirty();
					this._lastWidth = this.Target.width;
					this._lastHeight = this.Target.height;
				}
			}
		}
	}
}
