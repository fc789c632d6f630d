/*
 * Draws a bar's fill by scaling BarObject along X and sliding it so that it grows out from
 * ZeroTransform.
 */
using LpClient.UIRevamped._Generic;
using UnityEngine;

namespace LpClient.UIRevamped
{
  public class BarScaleObject : AbstractBar
  {
    public GameObject BarContainer;
    public GameObject BarObject;
    public Transform ZeroTransform;

    private float _originalDistanceX;
    private Vector3 _originalPosition;

    private void Awake()
    {
      _originalPosition = BarObject.transform.localPosition;
      // The rest position and the zero point's distance from the local origin are captured once,
      // before any fill change moves the bar.
      _originalDistanceX = ZeroTransform.localPosition.magnitude;
    }

    protected override void ChangeBarGraphic(float fillRate)
    {
      fillRate = Mathf.Clamp(fillRate, 0, 1f);
      BarObject.transform.localScale = new Vector3(fillRate, 1f, 1f);
      // At fill 0.5 the bar is half width and sits half that distance from the zero point, toward
      // its rest position.
      BarObject.transform.localPosition = ZeroTransform.localPosition + (_originalPosition - ZeroTransform.localPosition).normalized * _originalDistanceX * fillRate;
      base.ChangeBarGraphic(fillRate);
    }
  }
}
