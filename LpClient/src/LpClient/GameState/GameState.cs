/*
 * Lists client game states. Outside is set to 4 because after None = -1 the count would start
 * again at 0 and clash with Build; Prepare to Login then take 5 to 8.
 */
namespace LpClient.GameState
{
    public enum GameState
    {
        Build = 0,
        View,
        GalaxyMap,
        Attack,
        None = -1,
        Outside = 4,
        Prepare,
        Merge,
        Base,
        Login,
    }
}
