/*
 * Search node for A* pathfinding, holding a position, a parent link for walking the path back, and
 * costs. It sorts by EstimatedCost alone.
 */
using System;
using Common.MathUtils.FixedPointMath;

namespace Combat
{
    public class AStarNode : IComparable<AStarNode>
    {
        public AStarNode()
        {
            
        }
        public FVector Position { get; set; }
        public AStarNode Parent { get; set; }
        public FInt EstimatedCost { get; set; }
        public FInt? TotalCost { get; set; }

        /// <summary>
        /// Equal estimates compare as 0. Position and TotalCost are not used to break ties.
        /// </summary>
        public int CompareTo(AStarNode other)
        {
            if (EstimatedCost < other.EstimatedCost)
                return -1;
            if (EstimatedCost > other.EstimatedCost)
                return 1;

            return 0;
        }
    }
}
