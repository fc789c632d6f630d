/*
 * Base for bars driven by a fill rate. Setting FillRate stores the value and hands it to
 * ChangeBarGraphic, which subclasses such as BarPanelClip override to redraw. The base version
 * does nothing, and no range is enforced here.
 */
using UnityEngine;

namespace LpClient.UIRevamped._Generic
{
	public abstract class AbstractBar : MonoBehaviour
	{
		protected float _fillRate;

		public float FillRate
		{
			get
			{
				return this._fillRate;
			}
			set
			{
				this._fillRate = value;
				this.ChangeBarGraphic(this._fillRate);
			}
		}

		protected virtual void ChangeBarGraphic(float fillRate)
		{
		}
	}
}
