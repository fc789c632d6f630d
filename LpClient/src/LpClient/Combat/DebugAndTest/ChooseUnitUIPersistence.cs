/*
 * Class with only a public parameterless constructor; it holds no state or behaviour.
 */
namespace LpClient.Combat.DebugAndTest
{
    public class ChooseUnitUIPersistence
    {
        public ChooseUnitUIPersistence()
        {
        }
    }
}
