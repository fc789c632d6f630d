/// <summary>
/// Yields combat actions through PopAction after Initialize, and is notified of retreats.
/// </summary>
public interface IActionListener
{
	void Initialize(Combat.VCR vcr, Combat.SocialAttackManager socialAttackManager);

	CombatAction PopAction();

	void OnRetreat();
}
