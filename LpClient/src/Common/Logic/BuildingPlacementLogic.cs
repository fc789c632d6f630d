/*
 * Finds a free spot for a new building on a planet and checks buildings against a circular build
 * area and against each other. Existing buildings become rectangles centred on their positions. A
 * one-unit grid over the square around the build circle collects the slots that stay inside the
 * circle and miss every rectangle, and the slot whose centre is nearest the given point wins.
 * Border checks treat positions as offsets from the owning object's centre and use a radius from
 * the planet, station or relic constants.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Constants;
using Common.MathUtils;
using Common.SharedDataInterfaces;
using CommonData.EntityCommons;
using CommonData.SharedDataInterfaces;
using CommonData.TypeEnums;
using Rect = Common.MathUtils.Rect;

namespace Common.Logic
{
    public class BuildingPlacementLogic

    {
        /// <summary>
        /// Only PositionX and PositionY are set on the result. When no slot is free, the sentinel
        /// rectangle comes back, so both coordinates are near float.MaxValue.
        /// </summary>
        public static BuildingCommon GetBestPlacementPosition(IBuildingData[] buildings, BuildingType type,
            float centerX = 0, float centerY = 0)
        {
            var builtRectangles = GetExistingRectangles(buildings);
            var possibleRectangles = GetPossibleRectangles(builtRectangles, type);
            var rect = GetRectangleClosestTo(possibleRectangles, centerX, centerY);
            return new BuildingCommon {PositionX = rect.center.x, PositionY = rect.center.y};
        }

        public static List<Rect> GetExistingRectangles(IBuildingData[] buildings)
        {
            return buildings.Select(GetRectangle).ToList();
        }

        /// <summary>
        /// The sentinel starts far beyond any candidate. Because the comparison is strict, the
        /// first of equally near rectangles wins, which is the earliest in scan order: lowest row,
        /// then leftmost.
        /// </summary>
        private static Rect GetRectangleClosestTo(List<Rect> possibleRectangles, float x, float y)
        {
            var coords = new CommonVector2(x, y);
            var rect = new Rect(float.MaxValue, float.MaxValue, 1, 1);
            if (possibleRectangles.Count > 0)
            {
                foreach (var r in possibleRectangles)
                    if (CommonVector2.Distance(r.center, coords) < CommonVector2.Distance(rect.center, coords))
                        rect = r;
            }
            return rect;
        }

        private static Rect GetRectangleClosestToCentralBuilding(List<Rect> possibleRectangles)
        {
            return GetRectangleClosestTo(possibleRectangles, 0, 0);
        }

        /// <summary>
        /// Building positions are centres, so the corner is shifted back by half the size. For
        /// example, a 3×2 building at (10, 4) spans x 8.5–11.5 and y 3–5.
        /// </summary>
        public static Rect GetRectangle(IBuildingData building)
        {
            var buildingConstant = Conf.Instance.GetBuildingConstant(building.Type);
            var buildingSizeX = buildingConstant.SizeX;
            var buildingSizeY = buildingConstant.SizeY;
            return new Rect(
                new CommonVector2(building.PositionX - buildingSizeX / 2f, building.PositionY - buildingSizeY / 2f),
                new CommonVector2(buildingSizeX, buildingSizeY));
        }

        /// <summary>
        /// Rows run upward from the square's bottom edge while the test rectangle's top stays below
        /// the square's top. Each step moves x by 1, and the scan wraps to the next row once the
        /// right edge passes the square's right side. For example, radius 10 and a 2×2 building
        /// start at (-10, -10); x = 8 is still tested, and x = 9 wraps.
        /// </summary>
        private static List<Rect> GetPossibleRectangles(List<Rect> builtRectangles, BuildingType type)
        {
            var possibleRectangles = new List<Rect>();
            var buildingSizeX = Conf.Instance.GetBuildingConstant(type).SizeX;
            var buildingSizeY = Conf.Instance.GetBuildingConstant(type).SizeY;
            var buildAreaRadius = Conf.Instance.PlanetConstant.BuildAreaRadius;
            var buildAreaSize = buildAreaRadius * 2;
            var planetRect = new Rect(-buildAreaSize / 2, -buildAreaSize / 2, buildAreaSize, buildAreaSize);
            // The start corner is truncated to an int, so grid slots fall on whole coordinates.
            var testRect = new Rect((int) planetRect.x, (int) planetRect.y, buildingSizeX, buildingSizeY);

            var buildingCommon = new BuildingCommon();
            while (testRect.yMax < planetRect.yMax)
            {
                buildingCommon.Type = (byte) type;
                buildingCommon.PositionX = testRect.center.x;
                buildingCommon.PositionY = testRect.center.y;
                // A slot is free only if it passes the circular border test and overlaps none of
                // the existing rectangles. Both tests run for every slot, so the cost grows with
                // grid size times building count.
                var testRectIsFree = !CheckIfBuildingOutOfBorders(buildingCommon) &&
                                     builtRectangles.All(rect => !testRect.Overlaps(rect));
                if (testRectIsFree)
                    possibleRectangles.Add(new Rect(testRect.position, testRect.size));
                testRect.Set(testRect.x + 1, testRect.y, testRect.width, testRect.height);
                if (testRect.xMax > planetRect.xMax)
                    testRect.Set((int) planetRect.x, testRect.y + 1, testRect.width, testRect.height);
            }

            return possibleRectangles;
        }

        public static bool CheckIfBuildingOutOfBorders(IBuildingData building)
        {
            var areaRadius = Conf.Instance.PlanetConstant.BuildAreaRadius;
            return CheckIfOutOfBorders(areaRadius, building);
        }

        public static bool CheckIfStationBuildingOutOfBorders(IAllianceStationData station, IBuildingData building)
        {
            var stationConstant = Conf.Instance.GetStationConstant((AllianceStationType) station.SubType);
            var areaRadius = stationConstant.Radius[station.Level];
            return CheckIfOutOfBorders(areaRadius, building);
        }

        public static bool CheckIfRelicBuildingOutOfBorders(IBuildingData building)
        {
            var areaRadius = Conf.Instance.RelicConstant.BuildRadius;
            return CheckIfOutOfBorders(areaRadius, building);
        }

        /// <summary>
        /// Returns 0 for null or for any other object type. A station's Level is used directly as
        /// an index into the radius array.
        /// </summary>
        public static float GetBuildRadius(IGalaxyObjectData galaxyObject)
        {
            if (galaxyObject != null)
                switch ((GalaxyObjectType) galaxyObject.Type)
                {
                    case GalaxyObjectType.Player:
                    case GalaxyObjectType.BasicPlanet:
                    case GalaxyObjectType.BossPlanet:
                        return Conf.Instance.PlanetConstant.BuildAreaRadius;
                    case GalaxyObjectType.AllianceStation:
                        var allianceStationConstant =
                            Conf.Instance.GetStationConstant((AllianceStationType) galaxyObject.SubType);
                        return allianceStationConstant.Radius[galaxyObject.Level];
                    case GalaxyObjectType.AllianceArtifact:
                        return Conf.Instance.RelicConstant.BuildRadius;
                }
            return 0;
        }

        /// <summary>
        /// Treats the building as a circle of diameter SizeX: it is out when its centre distance
        /// plus half of SizeX exceeds the radius. For example, radius 10 and a building at (6, 8)
        /// with SizeX 2 give 10 + 1 = 11, so it is out. SizeY is not used.
        /// </summary>
        private static bool CheckIfOutOfBorders(float radius, IBuildingData building)
        {
            var buildingConstant = Conf.Instance.GetBuildingConstant(building.Type);
            return new CommonVector2(building.PositionX, building.PositionY).magnitude +
                   buildingConstant.SizeX / 2f > radius;
        }

        public static bool IsOverlap(IBuildingData building, IBuildingData[] buildings)
        {
            var buildingRect = GetRectangle(building);
            var existingRectangles = GetExistingRectangles(buildings);
            foreach (var r in existingRectangles)
                if (buildingRect.Overlaps(r))
                    return true;
            return false;
        }
    }
}
