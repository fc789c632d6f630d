/*
 * Lays out a ring of asteroid prefabs around the selected galaxy object and shows the
 * building-radius ring. OnEnable shows the asteroid container only for planet and tutorial objects
 * and then calls DisplayGraphic. DisplayGraphic spawns asteroids at a radius taken from config and
 * sizes the ring visual and edge collider to the build radius. Update shows the ring visual only
 * in the Merge state while a building is being placed or is selected. Placement is seeded, so the
 * same seed, count and radius give the same layout each time.
 */
using System;
using System.Collections.Generic;
using CommonData.EntityCommons;
using CommonData.TypeEnums;
using Common.Constants;
using Common.Logic;
using LpClient.GameEvents;
using LpClient.GameState;
using LpClient.NewInputSystem;
using LpClient.Utility;
using UnityEngine;

namespace LpClient
{
    public class AsteroidRingGenerator : MonoBehaviour
    {

        /// <summary>
        /// The asteroid for prefabs.  Each entry can be added several times to get those prefabs more often
        /// </summary>
        public Transform[] asteroidPrefabs;
        public float radiusBorderWidth = 0.5f;
        public int seed = 1;
        /// <summary>
        /// The number of objects created most - adjust your detail of asteroids here.
        /// </summary>
        public int count = 200;
        public float scaleRandomRange = 0.2f;
        public float DeadZone = 0.5f;
        public CircleCollider2D edgeBorderCollider;

        public CircleLineRenderer RingVisual;
        public Transform AsteroidsContainer;

        void OnEnable()
        {
            if (ClientCache.CurrentSelectedNewGalaxyObjectCommon != null)
            {
                switch ((GalaxyObjectType) ClientCache.CurrentSelectedNewGalaxyObjectCommon.Type)
                {
                    case GalaxyObjectType.Tutorial:
                    case GalaxyObjectType.Planet:
                        AsteroidsContainer.SetState(true);
                        break;
                    default:
                        AsteroidsContainer.SetState(false);
                        break;
                }
            }
            else
            {
                AsteroidsContainer.SetState(false);
            }


            // The current object may be null here, and DisplayGraphic reads its Type, so it runs only when one is set.
            if (ClientCache.CurrentSelectedNewGalaxyObjectCommon != null)
                DisplayGraphic(ClientCache.CurrentSelectedNewGalaxyObjectCommon);
        }


        void Update()
        {
            if (GameStateManager.Instance.CurrentState() == GameState.GameState.Merge)
            {
                if (BuildingManagementHandler.Instance.CurrentPlacingBuilding != null ||
                    BuildingManagementHandler.Instance.CurrentSelectedBuilding != null)
                {
                    RingVisual.SetState(true);
                }
                else
                {
                    RingVisual.SetState(false);
                }
            }
            else
            {
                RingVisual.SetState(false);
            }
        }


        /// <summary>
        /// Other object types spawn no new asteroids and keep whatever is already in the container,
        /// but the ring and collider are still set to the build radius.
        /// </summary>
        public void DisplayGraphic(NewGalaxyObjectCommon goCommon)
        {
            switch ((GalaxyObjectType) goCommon.Type)
            {
                case GalaxyObjectType.Planet:
                    DisplayAsteroids(Conf.Instance.PlanetConstant.AsteroidRingRadius);
                    break;
                case GalaxyObjectType.Tutorial:
                    // A tutorial object uses the planet radius once the player has been created,
                    // and the tutorial radius before that.
                    var isPlayerCreated = ClientCache.IsPlayerCreated;
                    DisplayAsteroids(isPlayerCreated ? Conf.Instance.PlanetConstant.AsteroidRingRadius : Conf.Instance.TutorialConstant.AsteroidRingRadius);
                    break;
            }
            var radius = BuildingPlacementLogic.GetBuildRadius(goCommon);
            RingVisual.Radius = radius;
      
            
            edgeBorderCollider.radius = radius;
        }

        /// <summary>
        /// Regenerates the asteroids at a radius the caller chooses, without touching the ring
        /// visual or the collider.
        /// </summary>
        public void OverrideAsteroidRadius(float radius)
        {
            DisplayAsteroids(radius);
        }
        /// <summary>
        /// Generate an angle, radius and scale, and create a game object with a random prefab
        /// </summary>
        void DisplayAsteroids(float radius)
        {

            // Removes the old children and forgets their positions before spawning.
            ClearAsteroids();

            // A fresh generator with the fixed seed makes each call repeat the same sequence of
            // draws.
            System.Random randomGenerator = new System.Random(seed);

       
        
            if(asteroidPrefabs.Length != 0)
            {
                for (int i = 0; i < count; i++)
                {
                    // NextDouble is in [0,1), so with 3 prefabs a draw of 0.7 gives 2.1, which
                    // floors to index 2; the clamp keeps the value at most length minus 1.
                    float randomID = Mathf.Clamp((float)randomGenerator.NextDouble() * asteroidPrefabs.Length, 0, asteroidPrefabs.Length - 1);

                    float angle = (float)randomGenerator.NextDouble() * 360f;
                    // Each asteroid sits between radius and radius plus radiusBorderWidth from the
                    // container, at a random angle given in degrees.
                    float r = (float)randomGenerator.NextDouble() * radiusBorderWidth;
                    float x = (radius + r) * Mathf.Cos(angle * Mathf.Deg2Rad);
                    float y = (radius + r) * Mathf.Sin(angle * Mathf.Deg2Rad);
                    Vector3 pos = new Vector3(x, y, 0);

                    pos += AsteroidsContainer.transform.position;
               
                    // An asteroid is kept only if it is farther than DeadZone from every kept one,
                    // so count is an upper bound. The first is always kept, because getMinDistance
                    // returns 0 for an empty list.
                    if (i <= 0 || getMinDistance(pos, _generatedPositions.ToArray()) > DeadZone)
                    {
                        // Rotation copies the main camera's, and the scale draw below happens only
                        // for kept asteroids.
                        Transform newAsteroid = (Transform)Instantiate(asteroidPrefabs[Mathf.FloorToInt(randomID)], pos, Camera.main.transform.rotation);
                        newAsteroid.parent = AsteroidsContainer;
                        // The generator's own scale is multiplied by 1 plus or minus up to half of
                        // scaleRandomRange; with 0.2 that gives 0.9 to 1.1.
                        newAsteroid.localScale = transform.localScale * (1f + ((float)randomGenerator.NextDouble() - 0.5f) * scaleRandomRange);
                        _generatedPositions.Add(pos);
                    }
                }
            }
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so old children may still be present while
        /// new ones are added in the same frame.
        /// </summary>
        private void ClearAsteroids()
        {
            foreach (var asteroid in AsteroidsContainer)
            {
                var trans = asteroid as Transform;
                if (trans != null)
                {
                    Destroy(trans.gameObject);
                }
            }
            _generatedPositions.Clear();
        }

        /// <summary>
        /// Returns the smallest 2D distance, or 0 for an empty group; the z coordinate is dropped.
        /// </summary>
        float getMinDistance(Vector2 target, Vector2[] group)
        {
            float minDistance = 0;
            if (group.Length > 0)
            {
                minDistance = Vector2.Distance(group[0], target);
            }
            foreach (Vector2 v in group)
            {
                if (Vector2.Distance(v, target) < minDistance)
                {
                    minDistance = Vector2.Distance(v, target);
                }
            }
            return minDistance;
        }

        /// <summary>
        /// World positions of the asteroids kept by the last DisplayAsteroids call.
        /// </summary>
        List<Vector2> _generatedPositions = new List<Vector2>();
    }
}
