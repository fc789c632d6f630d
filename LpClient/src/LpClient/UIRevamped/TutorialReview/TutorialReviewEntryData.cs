/*
 * Data for one tutorial review row: the help type and its display name.
 */
using Common.Enum;
using LpClient.GUI.Generic.CollectionEntries;

namespace LpClient.UIRevamped.TutorialReview
{
    public class TutorialReviewEntryData
    {
        public SiniHelp Type;
        public string HelpName;
    }
}
