/*
 * Debug variant of the alliance attack. Initialization prepares test combat state and asks the
 * configuration loader for a custom config. StartGame is subscribed to the loader's config-loaded
 * event.
 */
using Combat;
using LpClient.Combat.DebugAndTest;
using LpClient.Network;

namespace LpClient.Combat.GameModes
{
    public class AllianceAttackDebug : PlayerAttackBase
    {
        protected CombatLogin CombatLogin;

        public override GameMode GameMode
        {
            get { return global::Combat.GameMode.AllianceAttackDebug; }
        }

        protected override void InitializeInternal()
        {
            CombatLogin = CombatLogin.Instance;
            CombatTest.InitializeForTest();
            ConfigurationLoader.Instance.LoadCustomConfig("http://config.example/config/config.xml");
            ConfigurationLoader.Instance.OnConfigLoaded += s => StartGame();
        }

        public override void StartGame()
        {

        }
    }
}
