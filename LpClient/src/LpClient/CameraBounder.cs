/*
 * Temporarily narrows a camera gesture handler's zoom and pan limits and later puts them back.
 * BoundCamera stores the handler's current limits per handler before applying new ones, and
 * UnboundCamera restores whatever was stored. A handler that was never bound is left unchanged.
 */
using System.Collections.Generic;
using LpClient.NewInputSystem;
using UnityEngine;

namespace LpClient
{
	public class CameraBounder
	{
		internal class CameraSettings
		{
			public float MaxZoomSize;
			public float MaxZoomSizeSpring;
			public float BoundHeight;
			public float BoundWidth;
		}

		private readonly Dictionary<CameraGestureInputHandler, CameraSettings> _cameraGestureInputSettings;

		public CameraBounder()
		{
			_cameraGestureInputSettings = new Dictionary<CameraGestureInputHandler, CameraSettings>();
		}

		public void UnboundCamera(CameraGestureInputHandler gestureInputHandler)
		{
			CameraSettings settings;
			_cameraGestureInputSettings.TryGetValue(gestureInputHandler, out settings);

			if (settings != null)
			{
				gestureInputHandler.maxZoomSize = settings.MaxZoomSize;
				gestureInputHandler.MaxZoomSizeSpring = settings.MaxZoomSizeSpring;
				gestureInputHandler.boundHeight = settings.BoundHeight;
				gestureInputHandler.boundWidth = settings.BoundWidth;
			}
		}

		public void BoundCamera(CameraGestureInputHandler gestureInputHandler, Vector3 boundPivot, float maxZoomSize, float maxZoomSizeSpring, float boundWidth)
		{
			CameraSettings settings;
			if (_cameraGestureInputSettings.ContainsKey(gestureInputHandler))
			{
				settings = _cameraGestureInputSettings[gestureInputHandler];
			}
			else
			{
				settings = new CameraSettings();
				_cameraGestureInputSettings.Add(gestureInputHandler, settings);
			}

			// Saved on every call, so a second BoundCamera before UnboundCamera stores the already
			// bound limits, and those are what a later unbind restores.
			settings.BoundHeight = gestureInputHandler.boundHeight;
			settings.BoundWidth = gestureInputHandler.boundWidth;
			settings.MaxZoomSize = gestureInputHandler.maxZoomSize;
			settings.MaxZoomSizeSpring = gestureInputHandler.MaxZoomSizeSpring;
			
			gestureInputHandler.maxZoomSize = maxZoomSize;
			gestureInputHandler.MaxZoomSizeSpring = maxZoomSizeSpring;
			gestureInputHandler.boundWidth = boundWidth;
			// Width is set first because the height is derived from it; the pivot is not saved and
			// is not restored by UnboundCamera.
			gestureInputHandler.SetBoundHeightBasedOnBoundWidth();
			gestureInputHandler.BoundPivot = boundPivot;
		}
	}
}
