/*
 * Tap step on a build menu tab that completes at once if the target's sibling
 * "TabContentContainer" exists and is already active.
 */
namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_SelectBuildMenuTab : TUT_TapNGUIElement
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            var tabContentContainer = NGUITarget.transform.parent.Find("TabContentContainer");
            if (tabContentContainer != null && tabContentContainer.gameObject.activeSelf)
            {
                GoToNextStep();
            }
        }
    }
}
