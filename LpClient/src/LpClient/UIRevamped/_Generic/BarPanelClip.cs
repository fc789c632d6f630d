/*
 * Fill bar that scales BarGraphic horizontally by the fill rate instead of resizing the sprite. It
 * shifts the sprite so the filled part starts where the full bar's left edge was. Width is read
 * from the graphic in Awake and again on each change.
 */
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
	public class BarPanelClip : AbstractBar
	{
		public UI2DSprite BarGraphic;

		protected float Width;

		protected Vector3 OriginPos = Vector3.zero;

		private void Awake()
		{
			this.Width = this.BarGraphic.width;
			if (float.IsNaN(this.Width))
			{
				this.Width = 0f;
			}
			// Places the origin half the bar width to the left of zero, at the full bar's left
			// edge.
			this.OriginPos = Vector3.zero - new Vector3(this.Width / 2f, 0f, 0f);
		}

		protected override void ChangeBarGraphic(float fillRate)
		{
			// A NaN fill rate is shown as an empty bar, and other values are clamped to the range
			// 0 to 1.
			if (float.IsNaN(fillRate))
			{
				fillRate = 0f;
			}
			if (this.BarGraphic != null)
			{
				this.Width = (float)this.BarGraphic.width;
				fillRate = Mathf.Clamp(fillRate, 0f, 1f);
				// For example, with a width of 200 and a fill of 0.25, the center sits at -100 +
				// 25 = -75 and the scale is 0.25. With a centered pivot, the bar then spans -100
				// to -50.
				this.BarGraphic.transform.localPosition = this.OriginPos + new Vector3(this.Width * (fillRate / 2f), 0f, 0f);
				this.BarGraphic.transform.localScale = new Vector3(fillRate, 1f, 1f);
			}
		}
	}
}
