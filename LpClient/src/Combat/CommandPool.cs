/*
 * Keeps a fixed set of command slots that player commands spend and that become usable again after
 * a cooldown. UseCommand takes the first ready slot and starts its cooldown. OnUpdate advances
 * every cooling slot and frees those that reach their time. The view receives the ready count
 * after initialization, after each use and after each slot that is freed. Initialization must come
 * before UseCommand.
 */
using System.Linq;
using Common.MathUtils.FixedPointMath;
using CommonData.TypeEnums;

namespace Combat
{
    public class CommandPool
    {
        private Command[] _commands;
        private readonly ICommandPoolView _view;

        public CommandPool(ICommandPoolView view)
        {
            _view = view;
        }

        public void Initialize()
        {
            InitializeWithCustomCommandAmount(CombatSettings.MaxCommands);
        }

        /// <summary>
        /// Replaces every slot with a fresh ready one, so calling it again discards any cooldowns
        /// in progress.
        /// </summary>
        public void InitializeWithCustomCommandAmount(int amount)
        {
            _commands = new Command[amount];
            for (var i = 0; i < _commands.Length; i++)
            {
                _commands[i] = new Command();
            }

            UpdateViewModel();
        }

        /// <summary>
        /// Safe to call before initialization, since it does nothing while there are no slots.
        /// </summary>
        public void OnUpdate(FInt deltaTime)
        {
            if (_commands == null)
            {
                return;
            }

            for (var i = 0; i < _commands.Length; i++)
            {
                var command = _commands[i];
                if (!command.IsRenewing)
                {
                    continue;
                }

                command.TimeRenewed += deltaTime;
                // Overshoot is dropped. A slot with RenewTime 5 at 4.8 that receives 0.5 is freed
                // and restarts from zero rather than 0.3.
                if (command.TimeRenewed >= command.RenewTime)
                {
                    command.IsRenewing = false;
                    command.TimeRenewed = new FInt(0);
                    UpdateViewModel();
                }
            }
        }

        /// <summary>
        /// Returns false and changes nothing when every slot is cooling. A failed command still
        /// consumes a slot, using the failed renew time. A successful one uses the target time for
        /// buildings and the waypoint time otherwise.
        /// </summary>
        public bool UseCommand(CommandType type, bool targetIsBuilding)
        {
            var readyCommand = _commands.FirstOrDefault(c => !c.IsRenewing);
            if (readyCommand != null)
            {
                if (type == CommandType.Success)
                {
                    if (targetIsBuilding)
                    {
                        readyCommand.RenewTime = CombatSettings.TargetActiveTimeSeconds;
                    }
                    else
                    {
                        readyCommand.RenewTime = CombatSettings.WaypointActiveTimeSeconds;
                    }
                }
                else
                {
                    readyCommand.RenewTime = CombatSettings.FailedCommandRenewTimeSeconds;
                }

                readyCommand.IsRenewing = true;
                UpdateViewModel();
                return true;
            }

            CombatLog.Debug("All actions used");
            return false;
        }

        private void UpdateViewModel()
        {
            var count = _commands.Count(c => !c.IsRenewing);
            _view.SetCurrentCommands(count);
        }
    }
}
