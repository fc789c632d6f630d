/*
 * Holds the global autoplay switch, off by default, and the 2 s delay that autoplay steps wait
 * before each simulated tap.
 */
namespace LpClient.Tutorial
{
    public class TutorialAutoplayConstant
    {
        public static bool AutoplayTutorial = false;
        public const float AutoplayStepDelay = 2f;
    }
}
