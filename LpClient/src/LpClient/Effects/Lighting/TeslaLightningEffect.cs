using UnityEngine;
using UnityEngine.UI;

namespace LpClient.Effects.Lighting
{
    //This script shows how to directly call the Bolt creation system
    public class TeslaLightningEffect : MonoBehaviour {
        public float fadeRate = .02f;
        public float thickness = 1; //makes the lightning slightly bigger
        private int _lightningCount = 2;

        public void DisplayEffect(Vector2 origin, Vector2 dest)
        {
            // All bolts share the same endpoints. Each one has half the thickness of the one
            // before, so thickness 1 gives 1 and 0.5.
            for (int i=0; i<_lightningCount;i++) {
                BoltManager.Instance.CreatePooledBolt(origin, 
                                                      dest, 
                                                      Color.white,
                                                      thickness/ Mathf.Pow(2,i),
                                                      fadeRate);
            }
        }
    }
}
