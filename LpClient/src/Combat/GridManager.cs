/*
 * Keeps a pathing map of half-unit cells, each marked free, unit, unit destination, building or
 * walkable building, and answers walkability questions for movement code. ConvertToGridPosition
 * snaps positions to the nearest half unit before lookups, so callers can pass raw world
 * coordinates. For each unit id the manager records a current cell and a destination cell, and
 * setting a new one releases the old one. A building marks its rectangle once when added and
 * rewrites it when destroyed or revived. The cell table is built once per process in a static
 * cache whose rows every instance shares.
 */
using System;
using System.Collections.Generic;
using Common.MathUtils.FixedPointMath;
using System.Linq;
using CommonData.TypeEnums;

namespace Combat
{
	public class GridManager
	{
		/// <summary>
		/// Cells per world unit: 2 makes each cell half a unit wide, and with GridSize 60 the
		/// coordinates run from -60 to 59.5.
		/// </summary>
		public static FInt NavProportionToPosition = FInt.Create(2d);
		public const int GridSize = 60;
		/// <summary>
		/// The outer key is x and the inner key is y, both already snapped to half units. Indexing
		/// a cell outside that range throws KeyNotFoundException.
		/// </summary>
		public Dictionary<FInt, Dictionary<FInt, GridState>> Grid { get; private set; }

		/// <summary>
		/// Holds every cell each building covered when added, including cells that fell outside the
		/// grid. Destruction and revival leave these lists unchanged.
		/// </summary>
		private readonly Dictionary<Guid, List<FVector>> _buildingsOccupidPositions = new Dictionary<Guid, List<FVector>>();
		private readonly Dictionary<Guid, FVector> _unitsOccupiedPositions = new Dictionary<Guid, FVector>();
		private readonly Dictionary<Guid, FVector> _unitsDestinationPositions = new Dictionary<Guid, FVector>();
		private static Dictionary<FInt, Dictionary<FInt, GridState>> _cachedGrid;

		public GridManager()
		{
			CreateGrid();
		}

		public static void CacheGrid()
		{
			if (_cachedGrid == null)
			{
				_cachedGrid = new Dictionary<FInt, Dictionary<FInt, GridState>>(new FIntComparer());

				// i runs from -120 to 119, so x = i / 2 goes -60, -59.5 up to 59.5, giving 240
				// rows of 240 cells, all Free.
				for (int i = -(GridSize * NavProportionToPosition).IntValue; i < (GridSize * NavProportionToPosition); i++)
				{
					FInt x = i / NavProportionToPosition;
					_cachedGrid.Add(x, new Dictionary<FInt, GridState>(new FIntComparer()));

					for (int j = -(GridSize * NavProportionToPosition).IntValue; j < (GridSize * NavProportionToPosition); j++)
					{
						FInt y = j / NavProportionToPosition;

						// Logs instead of throwing if two j values ever map to the same FInt key.
						try
						{
							_cachedGrid[x].Add(y, GridState.Free);
						}
						catch (ArgumentException e)
						{
							CombatLog.Error("Key already exists: " + y + " : " + e);
						}
					}
				}
			}
		}
		/// <summary>
		/// Frees every cell of the static cache, and because each instance's Grid holds the same
		/// row dictionaries, this frees theirs too. The unit and building dictionaries are left as
		/// they are.
		/// </summary>
		public void ResetGrid()
		{

			foreach (var row in _cachedGrid)
			{
				// Keys are copied with ToList so the loop does not enumerate the collection it
				// writes to.
				foreach (var key in row.Value.Keys.ToList())
				{
					row.Value[key] = GridState.Free;
				}
			}
		}

		private void CreateGrid()
		{
			CacheGrid();
			// The copy constructor copies only the outer dictionary. The row dictionaries are the
			// cached ones, so cell writes here are seen by the cache and by every other
			// GridManager.
			Grid = new Dictionary<FInt, Dictionary<FInt, GridState>>(_cachedGrid, new FIntComparer());
		}

		public void AddToUnitsOccupiedPositions(Guid unitId, FVector nextPosition)
		{
			AddToUnitsOccupiedPositions(unitId, nextPosition, GridState.Free);
		}
		/// <summary>
		/// The unit's previous cell is set to prevState (Free in the short overload) and the new
		/// cell to Unit. For example, moving to (1.3, 2.2) marks the snapped cell (1.5, 2.0). A
		/// unit that stays in place goes through both assignments and still ends as Unit.
		/// </summary>
		public void AddToUnitsOccupiedPositions(Guid unitId, FVector nextPosition, GridState prevState)
		{
			nextPosition = ConvertToGridPosition(nextPosition);

			if (_unitsOccupiedPositions.ContainsKey(unitId))
			{
				var prevPos = _unitsOccupiedPositions[unitId];
				Grid[prevPos.x][prevPos.y] = prevState;
				_unitsOccupiedPositions[unitId] = nextPosition;
			}
			else
			{
				_unitsOccupiedPositions.Add(unitId, nextPosition);
			}
			Grid[nextPosition.x][nextPosition.y] = GridState.Unit;

		}

		/// <summary>
		/// Keeps one destination cell per unit: the previous one is reset to Free and the new one
		/// becomes UnitDestination.
		/// </summary>
		public void AddToUnitsDestinationPositions(Guid unitId, FVector destination)
		{
			destination = ConvertToGridPosition(destination);

			if (_unitsDestinationPositions.ContainsKey(unitId))
			{
				var prevPos = _unitsDestinationPositions[unitId];
				Grid[prevPos.x][prevPos.y] = GridState.Free;
				_unitsDestinationPositions[unitId] = destination;
			}
			else
			{
				_unitsDestinationPositions.Add(unitId, destination);
			}
			Grid[destination.x][destination.y] = GridState.UnitDestination;
		}

		/// <summary>
		/// Passing true creates the building's entry in the occupied-position table, so this must
		/// run once per building id.
		/// </summary>
		public void HandleBuildingAdded(BuildingModel buildingModel)
		{
			// Outposts are added as WalkableBuilding; all other types block.
			if (buildingModel.BuildingCommon.Type == (byte)BuildingType.Outpost)
			{
				ModifyBuilding(buildingModel.BuildingCommon.Id, (int)buildingModel.InnerSize.x, (int)buildingModel.InnerSize.y, buildingModel.CenterPosition, GridState.WalkableBuilding, true);
			}
			else
			{
				ModifyBuilding(buildingModel.BuildingCommon.Id, (int)buildingModel.InnerSize.x, (int)buildingModel.InnerSize.y, buildingModel.CenterPosition, GridState.Building, true);
			}

		}

		/// <summary>
		/// For inner size 4 centred at x = 10: xA = (10 - 2) * 2 + 1 = 17 and xB = (10 + 2) * 2 - 1
		/// = 23. Loop indices 17 to 22 then mark x = 8.5 to 11.
		/// </summary>
		private void ModifyBuilding(Guid buildingId, int sizeX, int sizeY, FVector position, GridState gridState, bool add)
		{
			if (add)
			{
				_buildingsOccupidPositions.Add(buildingId, new List<FVector>());
			}

			var xPos = position.x;
			var yPos = position.y;
			// Align with grid bit lower for better pathing
			var xA = (int)((xPos - sizeX / new FInt(2d)) * NavProportionToPosition + 1);
			var xB = (int)((xPos + sizeX / new FInt(2d)) * NavProportionToPosition - 1);
			for (int x = xA; x < xB; x++)
			{
				var xConverted = x / NavProportionToPosition;
				// The y bounds use the same formula and are recomputed for each row.
				var yA = (int)((yPos - sizeY / new FInt(2d)) * NavProportionToPosition + 1);
				var yB = (int)((yPos + sizeY / new FInt(2d)) * NavProportionToPosition - 1);
				for (int y = yA; y < yB; y++)
				{
					var yConverted = y/ NavProportionToPosition;
					try
					{
						Grid[xConverted][yConverted] = gridState;
					}
					catch (KeyNotFoundException)
					{
						CombatLog.Error("No grid slot found from (" + xConverted + ", " + yConverted + ")");
					}
					// The cell is recorded for the building even when it was missing from the
					// grid.
					if (add)
					{
						_buildingsOccupidPositions[buildingId].Add(new FVector(xConverted, yConverted));
					}
				}
			}
		}

		/// <summary>
		/// Destroyed buildings become walkable but keep their id in the occupied table, so
		/// GetBuildingIdFromPosition still finds them.
		/// </summary>
		public void HandleBuildingDestroyed(BuildingModel buildingModel)
		{
			ModifyBuilding(buildingModel.BuildingCommon.Id, (int)buildingModel.InnerSize.x, (int)buildingModel.InnerSize.y, buildingModel.CenterPosition, GridState.WalkableBuilding, false);
		}
		/// <summary>
		/// Revival sets Building even for an Outpost, which was added as WalkableBuilding.
		/// </summary>
		public void HandleBuildingRevived(BuildingModel buildingModel)
		{
			ModifyBuilding(buildingModel.BuildingCommon.Id, (int)buildingModel.InnerSize.x, (int)buildingModel.InnerSize.y, buildingModel.CenterPosition, GridState.Building, false);
		}

		/// <summary>
		/// Clears both the current and destination cells; an unknown id changes nothing.
		/// </summary>
		public void RemoveUnit(Guid unitId)
		{
			if (_unitsOccupiedPositions.ContainsKey(unitId))
			{
				var position = _unitsOccupiedPositions[unitId];
				Grid[position.x][position.y] = GridState.Free;
				_unitsOccupiedPositions.Remove(unitId);
			}

			if (_unitsDestinationPositions.ContainsKey(unitId))
			{
				var position = _unitsDestinationPositions[unitId];
				Grid[position.x][position.y] = GridState.Free;
				_unitsDestinationPositions.Remove(unitId);
			}
		}

		/// <summary>
		/// Only Building returns true; WalkableBuilding does not.
		/// </summary>
		public bool CheckIfNotWalkableBuilding(FVector position)
		{
			var gridState = GetState(position);
			return gridState == GridState.Building;
		}
		public bool CheckIfBuilding(FVector position)
		{
			var gridState = GetState(position);
			return gridState == GridState.Building || gridState == GridState.WalkableBuilding;
		}

		/// <summary>
		/// Cells held by a unit are not walkable here, unlike in CheckIfWalkableForUnit.
		/// </summary>
		public bool CheckIfWalkable(FVector position)
		{
			var gridState = GetState(position);
			return gridState == GridState.Free || gridState == GridState.UnitDestination || gridState == GridState.WalkableBuilding;
		}
		/// <summary>
		/// A unit's own cell always passes, and cells held by other units pass too; Building cells
		/// block.
		/// </summary>
		public bool CheckIfWalkableForUnit(Guid unitId, FVector position)
		{
			position = ConvertToGridPosition(position);

			if (_unitsOccupiedPositions.ContainsKey(unitId) && _unitsOccupiedPositions[unitId] == position)
			{
				return true;
			}

			var gridState = GetState(position);
			return gridState == GridState.Free || gridState == GridState.UnitDestination || gridState == GridState.Unit || gridState == GridState.WalkableBuilding;
		}

		public bool CheckIfFree(FVector position)
		{
			var gridState = GetState(position);

			return gridState == GridState.Free;
		}

		/// <summary>
		/// Checks run in this order: the unit's own destination returns true, a cell held by
		/// another unit returns false, and its own current cell returns true. Otherwise only a Free
		/// cell passes, so another unit's destination does not.
		/// </summary>
		public bool CheckIfFreeForThisUnit(Guid unitId, FVector position)
		{
			var newPosition = ConvertToGridPosition(position);

			if (_unitsDestinationPositions.ContainsKey(unitId) && _unitsDestinationPositions[unitId] == newPosition)
			{
				return true;
			}

			// Either unit has not moved or is going to a free grid position
			if (_unitsOccupiedPositions.ContainsKey(unitId))
			{
				foreach (var occupiedPos in _unitsOccupiedPositions)
				{
					// Do not check self
					if (occupiedPos.Key == unitId)
						continue;

					// If some other unit is in the wanted grid, return false
					if (occupiedPos.Value == newPosition)
						return false;

				}
				// If the unit itself already stands in the wanted grid, return true
				if (_unitsOccupiedPositions[unitId] == newPosition)
					return true;
			}


			var gridState = GetState(newPosition);
			return gridState == GridState.Free;

		}

		/// <summary>
		/// Throws KeyNotFoundException for positions outside the grid.
		/// </summary>
		private GridState GetState(FVector position)
		{
			var newPosition = ConvertToGridPosition(position);

			var grid = Grid[newPosition.x][newPosition.y];
			return grid;
		}

		/// <summary>
		/// Scans every recorded cell of every building and returns the first match in dictionary
		/// order, or Guid.Empty when no building covers the snapped cell.
		/// </summary>
		public Guid GetBuildingIdFromPosition(FVector position)
		{
			var newPosition = ConvertToGridPosition(position);

			foreach (var pos in _buildingsOccupidPositions)
			{
				foreach (var vector in pos.Value)
				{
					if (vector == newPosition)
					{
						return pos.Key;
					}
				}
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Rounds to the nearest half unit: 3.3 becomes 6.6, rounds to 7 and returns 3.5.
		/// Convert.ToInt32 rounds halves to even, so 1.25 (2.5) becomes 1.0 and 1.75 (3.5) becomes
		/// 2.0.
		/// </summary>
		public FVector ConvertToGridPosition(FVector position)
		{
			position = (position * NavProportionToPosition);
			position.x = new FInt(Convert.ToInt32(position.x.ToDouble()));
			position.y = new FInt(Convert.ToInt32(position.y.ToDouble()));
			position = position / NavProportionToPosition;

			return position;
		}

		#region Internal
		/// <summary>
		/// Lets FInt keys match by FInt equality and hash code.
		/// </summary>
		internal class FIntComparer : IEqualityComparer<FInt>
		{
			public bool Equals(FInt x, FInt y)
			{
				return x == y;
			}

			public int GetHashCode(FInt obj)
			{
				return obj.GetHashCode();
			}
		}

		#endregion
	}

}
