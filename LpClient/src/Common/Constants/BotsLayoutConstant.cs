/*
 * One bot base layout for a given bot level and difficulty, with four flags marking the resources
 * it prefers.
 */
using SubServerCommon.Utilities;
using CommonData.TypeEnums;

namespace Common.Constants
{
    public class BotsLayoutConstant : ConfigBase
    {
        public int BotLevel { get; set; }
        public BotsLayoutDifficulty Difficulty { get; set; }

        /// <summary>
        /// The flags are independent, so several of them, or none, can be true at once.
        /// </summary>
        public bool CreditPreferred { get; set; }
        public bool PlasticPreferred { get; set; }
        public bool AlloyPreferred { get; set; }
        public bool ExoPreferred { get; set; }


        public LayoutConstant Layout { get; set; }

    }
}
