/*
 * Scene building handler whose five public methods have empty bodies, so calling any of them
 * changes nothing; it inherits the building-management accessors.
 */
namespace LpClient.NewInputSystem.SceneHandlers
{
    public class AllianceStationViewHandler : BaseSceneBuildingHandler
    {
        public void SolveStatus()
        {
            
        }

        public void Heal()
        {
            
        }

        public void ContributeRepair()
        {
            
        }

        public void StartRaid()
        {
            
        }

        public void Attack()
        {
            
        }
    }
}
