/*
 * Pushes one resource group into up to four bars, one per resource. Each assigned bar shows the
 * current amount and fills to its share of the matching maximum. Unassigned bars are skipped, and
 * a null group or maximum leaves every bar unchanged.
 */
using CommonData.SharedDataInterfaces;
using UnityEngine;

namespace LpClient.GUI
{
    public class ResourceGroupBars : MonoBehaviour
    {
        public UIBar Credit;
        public UIBar Plastic;
        public UIBar Alloy;
        public UIBar Exo;

        public void DisplayGroup(IResourceGroup resource, IResourceGroup max)
        {
            if (resource == null || max == null) return;

            if (Credit != null)
            {
                Credit.Amount = resource.Credit;
                // Casting first makes this a floating-point division, so 50 of 200 fills 0.25.
                Credit.FillRate = ((float)resource.Credit) / max.Credit;
            }

            if (Plastic != null)
            {
                Plastic.Amount = resource.Plastic;
                Plastic.FillRate = ((float)resource.Plastic) / max.Plastic;
            }

            if (Alloy != null)
            {
                Alloy.Amount = resource.Alloy;
                Alloy.FillRate = ((float)resource.Alloy) / max.Alloy;
            }

            if (Exo != null)
            {
                Exo.Amount = resource.Exo;
                Exo.FillRate = ((float)resource.Exo) / max.Exo;
            }
        }
    }
}
