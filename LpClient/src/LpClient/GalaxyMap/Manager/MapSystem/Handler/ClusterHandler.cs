/*
 * Holds the map repository access for one task: RecycleAllObjects recycles every galaxy object in
 * every area of every cluster, then purges the object repository. InitAccess must run before
 * RecycleAllObjects.
 */
using System;
using System.Collections.Generic;
using LpClient.GalaxyMap.Manager.MapSystem.Access.Component;
using LpClient.GalaxyMap.Objects.GalaxyObject;

namespace LpClient.GalaxyMap.Manager.MapSystem.Handler
{
    public class ClusterHandler : IClusterHandler
    {
        private IMapRepositoryAccess _mapRepositoryAccess;
        public ClusterHandler()
        {
        }

        public void InitAccess(IMapRepositoryAccess mapRepositoryAccess) 
        {
            _mapRepositoryAccess = mapRepositoryAccess;
        }

        public void RecycleAllObjects()
        {
            Dictionary<Guid, Dictionary<byte, Dictionary<byte, GalaxyObject>>> allClusters = _mapRepositoryAccess.ObjectRepository.GetAllClusters();

            foreach (KeyValuePair<Guid, Dictionary<byte, Dictionary<byte, GalaxyObject>>> keyAndValue in allClusters)
            {
                foreach (KeyValuePair<byte, Dictionary<byte, GalaxyObject>> areaKeyAndValue in keyAndValue.Value)
                {
                    foreach (KeyValuePair<byte, GalaxyObject> keyAndValue2 in areaKeyAndValue.Value)
                    {
                        keyAndValue2.Value.Recycle();
                    }
                }
            }

            // The purge comes after the loops, because emptying the repository while iterating it
            // would break the enumerators.
            _mapRepositoryAccess.ObjectRepository.PurgeRepository();
        }
    }
}
