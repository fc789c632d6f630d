/*
 * Hides parts of the own player's galaxy object while a tutorial runs: the name and level, the
 * highlight, and the indicator. Each part has its own public flag, and every flag defaults to
 * true. Override changes only views whose target id equals the own player's id, so other players'
 * objects keep their normal graphics. Enabling the module refreshes the own player's object right
 * away. Disabling it turns the forced indicator on the bookmark navigation arrow back on.
 */
using CommonData.TypeEnums;
using LpClient.GalaxyMap.Manager;
using LpClient.GalaxyMap.Manager.MapSystem;
using LpClient.GalaxyMap.Objects.GalaxyObject;
using LpClient.GalaxyMap.Objects.GalaxyObject.ShapeShiftingSystem;
using LpClient.GalaxyMap.UI;
using LpClient.GameEvents;
using LpClient.Utility.Generic;

namespace LpClient.Tutorial.TutorialModules
{
    public class TutorialPlayerGraphicsOverrideModule : TutorialGalaxyObjectGraphicsOverrideModule
    {
        public bool HideNameAndLevel = true;
        public bool HideHighlight = true;
        public bool HideIndicator = true;

        protected override GalaxyObjectShape ObjectShape
        {
            // Player-type objects use the player shape shifter.
            get { return SingletonMonoBehaviourSimple<GalaxyObjectShapeShifter>.Instance.GetShapeShifter(GalaxyObjectType.Player); }
        }

        public override void EnableModule()
        {
            base.EnableModule();
            // Refreshes the own player's galaxy object immediately after the base class enables
            // the module.
            MapManager.Instance.ObjectRepositoryExtensionOwn.OwnPlayerGalaxyObject.UpdateCustom();
        }

        public override void DisableModule()
        {
            base.DisableModule();
            // Undoes the forced-indicator change made in Override. It runs even when HideIndicator
            // is false.
            ToggleForceShowingIndicator(true);
        }

        protected override void Override(GalaxyObject view)
        {
            if (view.Data.TargetId == ClientCache.OwnPlayer.Id)
            {
                if (HideNameAndLevel)
                {
                    view.DisableNameAndLevel();
                }

                if (HideHighlight)
                {
                    view.ToggleHighlightActive(false);
                }

                if (HideIndicator)
                {
                    // The indicator is hidden in two places: on the bookmark arrow and on the view
                    // itself.
                    ToggleForceShowingIndicator(false);
                    view.DeActivateIndicatorGraphic();
                }
            }
        }

        private static void ToggleForceShowingIndicator(bool forceShowing)
        {
            // Finds the navigation arrow that is bookmarked under the own player's id.
            MapNavigationArrow mapNavigationArrow = SingletonMonoBehaviourSimple<GalaxyBookmarkManager>.Instance.GetGalaxyBookmark(ClientCache.OwnPlayer.Id);
            mapNavigationArrow.ForceShowIndicator = forceShowing;
        }
    }
}
