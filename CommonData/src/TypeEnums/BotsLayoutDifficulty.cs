/*
 * Bot layout difficulty in ascending order, VeryEasy (0) to VeryHard (4).
 */
namespace CommonData.TypeEnums {
    public enum BotsLayoutDifficulty {
        VeryEasy,
        Easy,
        Medium,
        Hard,
        VeryHard,
    }
}
