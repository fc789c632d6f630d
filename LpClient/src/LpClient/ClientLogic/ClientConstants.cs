/*
 * Shared client constants: a float comparison tolerance, the suffix Unity appends to instantiated
 * object names, an animation state name, and RGBA colors for selection states and alliance roles.
 * The colors are static readonly because a Color cannot be a compile-time constant.
 */
using System;
using UnityEngine;

namespace LpClient.ClientLogic
{
    public static class ClientConstants
    {
        public const float FloatZeroTolerance = 0.000001f;
        /// <summary>
        /// Matches the suffix Unity gives objects created by Instantiate; SpawnPrefabLogic relies
        /// on it to predict spawned names.
        /// </summary>
        public const String ClonedObjectSuffix = "(Clone)";

        /// <summary>
        /// Color components are in the 0 to 1 range, with alpha last.
        /// </summary>
        public static readonly Color UnSelectedColor = new Color(0.396078431372549F, 1F, 1F, 0.196078431372549F);
        public static readonly Color NonOverlapSelectedColor = new Color(0F, 1F, 0.298039215686275F, 0.635294117647059F);
        public static readonly Color OverlappedSelectedColor = new Color(0.811764705882353F, 0F, 0F, 0.713725490196078F);

        public static readonly Color OwnColorUi = new Color(1F, 1F, 0.137254901960784F, 0.713725490196078F);
        public static readonly Color LeaderColor = new Color(1F, 0.505882352941176F, 0.898039215686275F, 1F);
        public static readonly Color OfficerColor = new Color(1F, 0.545098039215686F, 0.0627450980392157F, 1F);
        public static readonly Color ConstructorColor = new Color(0F, 0.76078431372549F, 0.309803921568627F, 1F);
        public static readonly Color MemberColor = new Color(0.443137254901961F, 0.709803921568627F, 1F, 1F);
        public const String GalaxyObjectAnimationState = "GalaxyObjectAnimation";
    }
}
