/*
 * Building health view: shows or hides damage and revive bars, ruins, explosion and emphasis
 * effects.
 */
namespace Combat
{
	public interface IBuildingHealthView : IHealthView
	{
		void InitializeBuildingHealth();
		void HideBar();
		void ShowDamageBar();
		void ShowRevivingBar();
		void TurnToRuins();
		void RemoveRuins();
		void DoExplosion();
		void ShowEmphasisEffect();
		void HideEmphasisEffect();
	}
}
