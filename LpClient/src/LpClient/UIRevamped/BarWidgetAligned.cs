/*
 * Draws a bar's fill by setting BarGraphic's pixel width to a fraction of BarContainer's width.
 */
using LpClient.UIRevamped._Generic;
using UnityEngine;

namespace LpClient.UIRevamped
{
  public class BarWidgetAligned : AbstractBar
  {
    public UIWidget BarContainer;
    public UIWidget BarGraphic;

    protected override void ChangeBarGraphic(float fillRate)
    {
      // NaN would pass through Mathf.Clamp unchanged, so it is turned into an empty bar first.
      if (float.IsNaN(fillRate))
      {
        fillRate = 0;
      }
      fillRate = Mathf.Clamp(fillRate, 0f, 1f);
      BarGraphic.width = (int)(BarContainer.width * fillRate);
    }
  }
}
