using UnityEngine;

namespace LpClient.Tutorial
{
	/// <summary>
	/// Base class for tutorial behaviours that are switched on and off; subclasses must call the
	/// base methods so the executed flag stays correct.
	/// </summary>
	public abstract class TutorialModule : MonoBehaviour
	{
		public bool GuaranteeDisableModuleIsRun;

		private bool _isExecuted;

		public virtual void EnableModule()
		{
			_isExecuted = true;
		}

		public virtual void DisableModule()
		{
			_isExecuted = false;
		}

		private void OnDisable()
		{
			//Calling disable module from within module can lead to infinite loop
			if (GuaranteeDisableModuleIsRun && _isExecuted)
			{
				DisableModule();
			}
		}
	}
}
