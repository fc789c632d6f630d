/*
 * Writes each resource of one group as text into whichever of the four labels are assigned; a null
 * group leaves all labels as they were.
 */
using CommonData.SharedDataInterfaces;
using UnityEngine;

namespace LpClient.GUI
{
    public class ResourceGroupLabels : MonoBehaviour
    {
        public UILabel CreditLabel;
        public UILabel PlasticLabel;
        public UILabel AlloyLabel;
        public UILabel ExoLabel;

        public void DisplayGroup(IResourceGroup resource)
        {
            if (resource == null) return;

            if (CreditLabel != null)
            {
                // The "0" format prints a whole number with no decimal places or group separators,
                // so 1234 shows as 1234.
                CreditLabel.text =  resource.Credit.ToString("0");
            }

            if (PlasticLabel != null)
            {
                PlasticLabel.text = resource.Plastic.ToString("0");
            }

            if (AlloyLabel != null)
            {
                AlloyLabel.text = resource.Alloy.ToString("0");
            }

            if (ExoLabel != null)
            {
                ExoLabel.text = resource.Exo.ToString("0");
            }
        }
    }
}
