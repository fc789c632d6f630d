/*
 * Tap step on a build button. On enable it can force the unbuilt count of the BuildingToBuild tab
 * to one, then starts the button's coroutine that refreshes its not-built count.
 */
using CommonData.TypeEnums;
using LpClient.UIRevamped.BuildMenu;

namespace LpClient.Tutorial.TUT_Extensions
{
    public class TUT_BuildButton : TUT_TapNGUIElement
    {
        public BuildingType BuildingToBuild;

        public BuildButton BuildButton;
        public bool SetBuildCountToOne;

        protected override void OnEnable()
        {
            base.OnEnable();

            if (SetBuildCountToOne)
            {
                // Set before the refresh coroutine starts.
                BuildMenuDisplayer.SetTabUnbuiltCountManuallyToOne(BuildingToBuild);
            }

            StartCoroutine(BuildButton.UpdateNotBuiltCount());
        }
    }
}
