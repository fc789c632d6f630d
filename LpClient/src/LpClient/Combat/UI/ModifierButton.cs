/*
 * Represents one combat modifier button: Initialize stores its modifier type, and a press raises
 * OnButtonPressed with that type. Activate and Deactivate only change the pressed scale through
 * the CombatButtonScale fetched in Awake. Activate also plays the button sound, and Disable hides
 * the object.
 */
using Combat;
using CommonData.TypeEnums;
using LpClient.Audio;
using LpClient.Utility.Generic;
using UnityEngine;

namespace LpClient.Combat.UI
{
	public class ModifierButton : MonoBehaviour
    {
		CombatButtonScale _uiButtonScale;
		public delegate void ButtonEvent(CombatModifierType type);
		public event ButtonEvent OnButtonPressed = (a) => {};

		public CombatModifierType Type { get; private set; }

        void Awake()
        {
			_uiButtonScale = GetComponent<CombatButtonScale>();
        }

		public void OnButtonPress()
        {
			CombatLog.Debug("On button press: " + Type);
            OnButtonPressed(Type);
        }
								
		public void Activate()
        {
			_uiButtonScale.OnPressed(isPressed: true);
			SingletonMonoBehaviourSimple<AudioManager>.Instance.PlaySound(SoundName.GeneraButton);
        }
		
		public void Deactivate()
		{
			_uiButtonScale.OnPressed(isPressed: false);
		}

		public void Disable()
        {
			gameObject.SetActive(false);
        }
		
		public void Initialize(CombatModifierType type)
		{
			Type = type;
		}
	}
}
