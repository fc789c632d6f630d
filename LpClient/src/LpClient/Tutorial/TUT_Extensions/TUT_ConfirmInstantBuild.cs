/*
 * Tap step on an NGUI element with no behaviour beyond TUT_TapNGUIElement.
 */
namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_ConfirmInstantBuild : TUT_TapNGUIElement
    {
    }
}
