/*
 * Once at start, writes the SortingLayer value into the sortingOrder of the renderer on this
 * particle system's object.
 */
using UnityEngine;

namespace LpClient.Utility.Particle
{
    public class ParticleSortingLayer : MonoBehaviour
    {
        public int SortingLayer;

        private void Start()
        {
            GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = SortingLayer;
        }
    }
}
