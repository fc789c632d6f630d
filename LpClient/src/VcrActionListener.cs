/*
 * Supplies replayed input by forwarding PopAction to the VCR passed to Initialize, which must be
 * called first.
 */
using Combat;

public class VcrActionListener : IActionListener
{
    private VCR _vcr;
    public VcrActionListener()
    {
        
    }

    public void Initialize(VCR vcr, SocialAttackManager socialAttackManager)
    {
        _vcr = vcr;
    }

    public void OnRetreat()
    {
    }


    public CombatAction PopAction()
    {
        return _vcr.PopAction();
    }
}
