/*
 * Draws a distance indicator for a collector building while the player is in build mode on their
 * own planet. It consists of a line, with optional end arrows, from the building out to the
 * asteroid ring radius, pointed away from the planet centre. Next to it a panel shows the
 * collection efficiency and any alliance station boost. The building is the one being placed, or
 * else the selected one. When the conditions fail, the wrapper and the panel are hidden, and
 * _visible lets the outer branch hide them only once after leaving the owned planet.
 */
using Assets.UnityPackages.Common.Logic;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Logic;
using LpClient.Alliance;
using LpClient.BuildingSystem.Building;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.Localization;
using LpClient.NewInputSystem;
using LpClient.UIRevamped.BuildingInfo;
using LpClient.Utility;
using LpClient.WorldSpaceUI;
using UnityEngine;
using UnityEngine.UI;

namespace LpClient.BuildingSystem
{
    public class CollectorDistanceIndicator : MonoBehaviour
    {
        public static float BUILDING_CIRCLE_GAP = 0.1f; //The amount to scale down the radius of the planet to draw the indicator
        public static float ARROW_GAP = 0.5f; // Gap between start and end of arrow. Order of magnitude of building size
        public Transform Wrapper;
        public Transform LineTransform;
        public Transform Arrow1;
        public Transform Arrow2;
        public float MinArrowDistance = 1; // Only draw two arrows when the line is longer than this distance
        public TransformFollowing ProductionStatusContainer;
        public Image ProductionIcon;
        public Text ProductionRate;

        /// <summary>
        /// The line's rotation as set in the prefab. Each frame the line and both arrows are reset
        /// to it before the new angle is applied, so rotations do not build up.
        /// </summary>
        private Quaternion _originalRotation;
        /// <summary>
        /// True while the indicator was shown on the last frame. It is used only to hide the
        /// indicator once when the planet conditions stop holding.
        /// </summary>
        private bool _visible;

        #region MonoBehaviour Callbacks

        private void Awake()
        {
            if (LineTransform != null)
            {
                _originalRotation = LineTransform.rotation;
            }
        }

        private void Update()
        {
            //Only draw when we own the planet
            if (BuildingManagementHandler.Instance != null && GameStateManager.Instance.CurrentState() == GameState.GameState.Build &&
                ClientCache.OwnPlayer.Id == ClientCache.CurrentSelectedNewGalaxyObjectCommon.TargetId)
            {
                Transform current = null;
                // A building being placed takes priority over the selected building.
                if (BuildingManagementHandler.Instance.CurrentPlacingBuilding != null)
                {
                    current = BuildingManagementHandler.Instance.CurrentPlacingBuilding.transform;
                }
                else
                {
                    current = BuildingManagementHandler.Instance.CurrentSelectedBuilding;
                }
                if (current != null)
                {
                    BuildingProperties properties = current.GetComponent<BuildingProperties>();
                    BuildingOverlapDetector overlapDetector = current.GetComponentInChildren<BuildingOverlapDetector>();
                    // Only collectors inside the border get the indicator; any other selection
                    // hides it.
                    if (properties.Type.IsCollector() && overlapDetector != null && !(overlapDetector.IsBeyondBorder()))
                    {
                        float planetRadius = Common.Constants.Conf.Instance.PlanetConstant.AsteroidRingRadius;
                        Vector3 buildingPos = current.position;
                        float arrowHeight = properties.BuildingConstantData.SizeX / 2; //Arrow height equal to half width of a building
                        // This is the distance left from the building to the ring, minus the part
                        // the building covers. A ring of 20, a building at distance 10 and SizeX 2
                        // give arrowHeight 1 and lineLength 20 - 10 - 0.9 = 9.1.
                        float lineLength = planetRadius - buildingPos.magnitude - arrowHeight * (1 - BUILDING_CIRCLE_GAP);
                        // The offsets are local to this indicator, which is moved onto the
                        // building below. In that example the start lies 0.9 units outward and
                        // arrow 2 sits at 0.9 + 9.1 = 10 units, on the ring.
                        Vector3 lineStartPos = buildingPos.normalized * arrowHeight * (1 - BUILDING_CIRCLE_GAP);
                        Vector3 arrow2StartPos = lineStartPos + (buildingPos.normalized) * lineLength;
                        if (lineLength > MinArrowDistance)
                        {
                            // The line is inset by ARROW_GAP at each end to leave room for the
                            // arrows. In the example it starts 1.4 units out and is 9.1 - 1 = 8.1
                            // long.
                            LineTransform.localPosition = lineStartPos + buildingPos.normalized * ARROW_GAP;
                            LineTransform.localScale = new Vector3(LineTransform.localScale.x, lineLength - ARROW_GAP * 2, LineTransform.localScale.z);

                            //Set up the arrow's positions: 1 is at the planet's surface and 2 is at the end of the line
                            Arrow1.localPosition = lineStartPos;
                            Arrow2.localPosition = arrow2StartPos;

                            //Show the arows
                            Arrow1.SetState(true);
                            Arrow2.SetState(true);
                        }
                        else
                        {
                            // The span is too short for arrows, so the line covers all of it and
                            // both arrows are hidden.
                            LineTransform.localPosition = lineStartPos;
                            LineTransform.localScale = new Vector3(LineTransform.localScale.x, lineLength, LineTransform.localScale.z);
                            Arrow1.SetState(false);
                            Arrow2.SetState(false);
                        }

                        //Determine the angle that line needs to be rotated in
                        float angle = DirectionResolver.GetAngle360(new Vector3(0, 1, 0), current.position.normalized);

                        //Reset the rotations then rotate around the indicator
                        LineTransform.rotation = _originalRotation;
                        Arrow1.rotation = _originalRotation;
                        Arrow2.rotation = _originalRotation;

                        // Each piece turns about its own position around the z axis. Its offset
                        // from the building is kept and only its orientation changes.
                        LineTransform.RotateAround(LineTransform.position, new Vector3(0, 0, 1), angle);
                        Arrow1.RotateAround(Arrow1.position, new Vector3(0, 0, 1), angle);
                        Arrow2.RotateAround(Arrow2.position, new Vector3(0, 0, 1), angle);

                        //Show the collector info
                        float efficiency = CollectorCalculator.GetCollectingEfficiency(current.position.x, current.position.y);
                        // fillAmount takes the efficiency as is, and the same value times 100 is
                        // shown as a percentage below.
                        ProductionIcon.fillAmount = efficiency;

                        AllianceDataCache allianceDataCache = ClientCache.AllianceCache.OwnAllianceData;
                        // The alliance's collector boost station level is used as the index into
                        // the boost percentages table. GetResource then picks the value for this
                        // collector's type.
                        int stationLevel = BuildingInfoDisplayer.GetStationBonusLevel(
                            ClientCache.CurrentSelectedPlayer, allianceDataCache.Stations, AllianceStationType.CollectorBoost);
                        float resourceBoostPercentage = ResourceLogic.GetResource(Conf.Instance.BoostConstant.ResourceBoostConstant.BoostPercentages[stationLevel], properties.Type);

                        string productionText = LocalizationManager.Instance.BuildingWorldSpace.ResourceProduction;
                        // The efficiency is rounded to a whole percent: 0.756 gives 76%, and with
                        // a 10 percent boost the text becomes 76% + 10%. All of it is wrapped in a
                        // colour tag.
                        string efficiencyText = (efficiency * 100).ToString("0") + "%";
                        if (resourceBoostPercentage > 0)
                        {
                            efficiencyText = efficiencyText + " + " + resourceBoostPercentage + "%";
                        }
                        efficiencyText = "<color=#F97640FF>" + efficiencyText + "</color>";

                        productionText = StringLogic.Process(productionText, "Rate", efficiencyText);
                        ProductionRate.text = productionText;

                        ProductionStatusContainer.Target = current;
                        // Moving the indicator onto the building makes the local offsets set above
                        // relative to that building.
                        transform.position = current.position;
                        Wrapper.SetState(true);
                        _visible = true;

                        //Check if the building is just constructed
                        BuildingConstruction construct = properties.GetComponent<BuildingConstruction>();
                        // The production panel stays hidden while the collector is still under
                        // construction, but the line is still shown.
                        if (construct != null && construct.IsConstructing)
                        {
                            ProductionStatusContainer.SetState(false);
                        }
                        else
                        {
                            ProductionStatusContainer.SetState(true);
                        }
                    }
                    else
                    {
                        //Hide the indicator and the collector status UI
                        _visible = false;
                        Wrapper.SetState(false);
                        ProductionStatusContainer.SetState(false);
                    }
                }
                else
                {
                    //Hide the indicator and the collector status UI
                    _visible = false;
                    Wrapper.SetState(false);
                    ProductionStatusContainer.SetState(false);
                }
            }

            //Lets us update the UI if the selected planet changes
            else if (_visible)
            {
                //Hide the indicator and the collector status UI
                _visible = false;
                Wrapper.SetState(false);
                ProductionStatusContainer.SetState(false);
            }
        }

        #endregion
    }
}
