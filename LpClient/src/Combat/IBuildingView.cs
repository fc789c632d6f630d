/*
 * Building health states and the building view contract: captured and blink graphics, health,
 * shoot and shield subviews, EMP creation at a position, and a fixed-point layer.
 */
using Common.MathUtils.FixedPointMath;
using UnityEngine;

namespace Combat
{
	public enum BuildingHealthState
	{
		FullHealth, Damaged, Destroyed, Reviving
	}

	public interface IBuildingView
	{
		void Initialize();
	    void TurnToCapturedGraphic();
	    void AddBlink();
	    void StopBlink();
	    void TurnToNotCapturedGraphic(bool isAttack);
	    void DoPowerParticle();
		IBuildingHealthView GetHealthView();
		IShootView GetShootView();
		IShieldView GetShieldView();
		IDefenceDeactivationView InstantiateEmp(FVector position);
		FInt GetLayer();
	}
}
