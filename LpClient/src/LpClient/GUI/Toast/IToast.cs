/*
 * Configurable toast with message, color, offset and parent; ShowToast can take a callback for
 * when the toast is destroyed.
 */
using System;
using UnityEngine;

namespace LpClient.GUI.Toast
{
	public interface IToast
	{
		void ShowToast(Action onToastDestroyed = null);
		void SetMessage(string message);
		void SetTextColor(Color color);		
		void SetOffset(Vector3 offset);
		void SetParent(Transform parent);
	}
}
