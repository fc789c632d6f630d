/*
 * Tap step on a world element with no behaviour beyond TUT_TapNonNGUIElement.
 */
namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_InstantBuild : TUT_TapNonNGUIElement
    {
    }
}
