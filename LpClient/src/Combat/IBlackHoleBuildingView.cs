/*
 * Building view with black-hole setup and active, recovery and reset states.
 */
using UnityEngine;

namespace Combat
{
	public interface IBlackHoleBuildingView : IBuildingView
	{
		void InitializeBlackHole();

		void SetActive();
		void SetRecovery();
		void Reset();
	}
}
