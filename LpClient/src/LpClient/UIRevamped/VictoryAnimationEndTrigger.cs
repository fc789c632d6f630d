/*
 * Watches the animator's layer 0 every frame and shows the victory text once the current state is
 * "spin_loop". The text stays shown until the component is disabled, which hides it again.
 */
using LpClient.Utility;
using UnityEngine;

namespace LpClient.UIRevamped
{
	public class VictoryAnimationEndTrigger : MonoBehaviour
	{
		public Animator Animator;

		public Transform VictoryText;

		private void Update()
		{
			if (this.Animator.GetCurrentAnimatorStateInfo(0).IsName("spin_loop"))
			{
				this.VictoryText.SetState(true);
			}
		}

		private void OnDisable()
		{
			this.VictoryText.SetState(false);
		}
	}
}
