/*
 * Grid A* search over fixed-point positions. FindPath seeds an open list with the start node and
 * takes nodes from it one at a time. Each node's walkable 3x3 neighbours come from GetNeighbours
 * and are queued by TryAddingNeighbourToOpenList; once the goal node is taken, CalculatePath
 * rebuilds the route through Parent links. Step cost and heuristic are both squared distances, and
 * positions are compared exactly, so start and goal must lie on the grid points GetNeighbours
 * generates.
 */
using System.Collections.Generic;
using System.Linq;
using Combat.Exceptions;
using Common.MathUtils.FixedPointMath;
using UnityEngine;

namespace Combat
{
    public class AStar
    {
        private readonly GridManager _gridManager;
        /// <summary>
        /// Upper bound on node expansions per FindPath call; reaching it ends the search early.
        /// </summary>
        private const int InfiniteLoopCount = 100;

        public AStar(GridManager gridManager)
        {
            _gridManager = gridManager;
        }

        /// <summary>
        /// Follows Parent links from node back to the start node, then reverses, so element 0 is
        /// the start and the last element is node itself.
        /// </summary>
        private FVector[] CalculatePath(AStarNode node)
        {
            List<FVector> list = new List<FVector>();
            while (node != null)
            {
                list.Add(new FVector(node.Position.x, node.Position.y));
                node = node.Parent;
            }
            list.Reverse();
            return list.ToArray();
        }

        public FVector[] FindPath(FVector startPosition, FVector goalPosition, bool allowShortPath)
        {
            PriorityQueue<AStarNode> openList = new PriorityQueue<AStarNode>();
            // The start node has no cost so far; its estimate is only the squared distance to the
            // goal.
            AStarNode startNode = new AStarNode() { TotalCost = 0, Position = startPosition, EstimatedCost = (startPosition - goalPosition).sqrMagnitude };
            AStarNode goalNode = new AStarNode() { Position = goalPosition };
            openList.Add(startNode);
            PriorityQueue<AStarNode> closedList = new PriorityQueue<AStarNode>();
            AStarNode currentNode = null;
            int infiniteLoop = 0;
            while (openList.Count != 0 && infiniteLoop < InfiniteLoopCount)
            {
                infiniteLoop++;
                currentNode = openList.Next();
                if (currentNode.Position == goalNode.Position)
                {
                    return CalculatePath(currentNode);
                }
                // Expanded nodes go to the closed list so their positions are skipped when they
                // turn up again as neighbours.
                closedList.Add(currentNode);
                List<AStarNode> neighbours = GetNeighbours(currentNode, goalNode, false);
                // A node with no walkable neighbour aborts the whole search with an exception,
                // even while other nodes are still open.
                if (!neighbours.Any())
                {
                    throw new NoPositionAvailableException();
                }
                FVector nodePosition = currentNode.Position;
                for (int i = 0; i < neighbours.Count; i++)
                {
                    TryAddingNeighbourToOpenList(goalPosition, neighbours, i, closedList, nodePosition, currentNode, openList);
                }
            }
            // Hitting the cap: with allowShortPath the route to the last expanded node is
            // returned, otherwise an empty array.
            if (infiniteLoop >= InfiniteLoopCount)
            {
                CombatLog.Error("Path reached infinite loop");
                if (currentNode != null && allowShortPath)
                {
                    return CalculatePath(currentNode);
                }
                return new FVector[0];
            }
            if (currentNode == null)
            {
                return new FVector[0];
            }
            // An exhausted open list without reaching the goal reports the route to the last
            // expanded node inside the exception.
            if (currentNode.Position != goalNode.Position)
            {
                throw new NoFullPathFoundException(CalculatePath(currentNode));
            }
            return CalculatePath(currentNode);
        }

        /// <summary>
        /// Gives a neighbour its cost, parent and estimate, then queues it unless a node at the
        /// same position is already open; in that case the queued node keeps its own cost and
        /// parent. Costs are squared step lengths, so a diagonal step (d,d) adds 2d² against d² for
        /// a straight one.
        /// </summary>
        private void TryAddingNeighbourToOpenList(FVector goalPosition, List<AStarNode> neighbours, int i,
            PriorityQueue<AStarNode> closedList, FVector nodePosition, AStarNode node,
            PriorityQueue<AStarNode> openList)
        {
            AStarNode n = neighbours[i];
            FVector neighbourPosition = n.Position;
            if (CheckIfListContains(closedList, neighbourPosition))
            {
                return;
            }
            FInt totalDistance = (nodePosition - neighbourPosition).sqrMagnitude;
            FInt totalCost = node.TotalCost.Value + totalDistance;
            FInt guessDistance = (neighbourPosition - goalPosition).sqrMagnitude;
            // GetNeighbours builds fresh nodes, so TotalCost is still unset on this path and the
            // values are assigned.
            if (!n.TotalCost.HasValue || totalCost < n.TotalCost)
            {
                n.TotalCost = totalCost;
                n.Parent = node;
                n.EstimatedCost = totalCost + guessDistance;
            }
            if (!CheckIfListContains(openList, neighbourPosition))
            {
                openList.Add(n);
            }
        }

        /// <summary>
        /// Scans the 3x3 block of nav cells around node: the position is scaled by
        /// NavProportionToPosition to a cell index and each index scaled back to a position. Cells
        /// outside -60 to just under 60 on either axis, the centre cell and blocked cells are
        /// dropped. The goal cell is kept even when blocked, and with ignoreUnits a cell blocked
        /// only by a unit counts as free.
        /// </summary>
        private List<AStarNode> GetNeighbours(AStarNode node, AStarNode goal, bool ignoreUnits)
        {
            List<AStarNode> neighbours = new List<AStarNode>();
            for (int x = (int)(node.Position.x * GridManager.NavProportionToPosition) - 1; x <= (int)(node.Position.x * GridManager.NavProportionToPosition) + 1; x++)
            {
                FInt pointX = x / GridManager.NavProportionToPosition;
                if (x >= 60 * GridManager.NavProportionToPosition || x < -60 * GridManager.NavProportionToPosition)
                {
                    continue;
                }
                for (int y = (int)(node.Position.y * GridManager.NavProportionToPosition) - 1; y <= (int)(node.Position.y * GridManager.NavProportionToPosition) + 1; y++)
                {
                    FInt pointY = y / GridManager.NavProportionToPosition;
                    if (pointY >= 60 || pointY < -60)
                    {
                        continue;
                    }
                    if (pointX == node.Position.x && pointY == node.Position.y)
                    {
                        continue;
                    }
                    bool isEnd = goal.Position.x == pointX && goal.Position.y == pointY;
                    bool isFree = _gridManager.CheckIfWalkable(new FVector(pointX, pointY));
                    if (!isFree)
                    {
                        GridState state = _gridManager.Grid[pointX][pointY];
                        if (ignoreUnits && state == GridState.Unit)
                        {
                            isFree = true;
                        }
                    }
                    if (!isEnd && !isFree)
                    {
                        continue;
                    }
                    neighbours.Add(new AStarNode() { Position = new FVector(pointX, pointY) });
                }
            }
            return neighbours;
        }

        /// <summary>
        /// Linear scan of the queue's backing list, comparing positions exactly.
        /// </summary>
        public bool CheckIfListContains(PriorityQueue<AStarNode> list, FVector position)
        {
            foreach (AStarNode node in list.List)
            {
                if (node.Position == position)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
