/*
 * Places copies of DebugObject in the scene to show combat state. The parameterless DrawDebug
 * walks GridManager.Grid, a two-level dictionary keyed by x and then by y. It spawns a marker at
 * every cell whose state is UnitDestination. The overload spawns markers at given 2D positions
 * instead. Start and Update are empty.
 */
namespace LpClient.Combat.DebugAndTest
{
    #region Usings

    using System.Collections.Generic;

    using global::Combat;

    using Common.MathUtils.FixedPointMath;

    using UnityEngine;

    #endregion

    /// <summary>
    /// Draws debug information for the combat.
    /// </summary>
    public class CombatDebug : MonoBehaviour
    {
        public GameObject DebugObject;
        public GridManager GridManager;

        /// <summary>
        /// Markers placed by the grid pass, kept so a later grid pass can destroy them.
        /// </summary>
        private readonly List<UnityEngine.GameObject> _debugObjects = new List<GameObject>();

        #region Lifecycle

        private void Start()
        {
        }

        private void Update()
        {
        }

        #endregion

        #region Methods

        private void DrawDebug()
        {
            // Destroys the markers from earlier grid passes before new ones are placed.
            for (int i = 0; i < _debugObjects.Count; i++)
            {
                Destroy(_debugObjects[i]);
            }

            // The outer key is the x coordinate and the inner key is the y coordinate, both
            // fixed-point.
            foreach (
                KeyValuePair<FInt, Dictionary<FInt, global::Combat.GridState>> pair in this.GridManager.Grid)
            {
                foreach (KeyValuePair<FInt, global::Combat.GridState> innerPair in pair.Value)
                {
                    if (
                        innerPair.Value == global::Combat.GridState.UnitDestination)
                    {
                        // Markers sit at the cell coordinates converted to float, with z = 0.
                        this._debugObjects.Add(
                              Instantiate(
                                      this.DebugObject,
                                      new Vector3(
                                              (float)pair.Key.ToDouble(),
                                              (float)innerPair.Key.ToDouble(),
                                              0),
                                      Quaternion.identity) as GameObject);
                    }
                }
            }
        }

        private void DrawDebug(Vector2[] positions)
        {
            // These markers are not added to _debugObjects, so the grid pass does not remove them.
            foreach (Vector2 vector2 in positions)
            {
                Instantiate(this.DebugObject, vector2, Quaternion.identity);
            }
        }

        #endregion
    }
}
