/*
 * List row that shows one InfoLineEntryData: a leading label, a value, extra info, an icon chosen
 * by LineIconType, and an explanation.
 */
using Common.Localization;
using LpClient.GUI.Generic.CollectionEntries;
using UnityEngine;


namespace LpClient.UIRevamped
{
    public class InfoLineEntry : MonoBehaviour, ICollectionEntry
    {
        #region Inspector

        public UILabel PreLabel;
        public UILabel InfoLabel;
        public UILabel AdditionalInfoLabel;
        public UILabel ExplainLabel;
        public LineIcon Icon;

        #endregion Inspector


        #region Private Fields

        private InfoLineEntryData _data;

        #endregion Private Fields
        #region ICollectionEntry

        public void DisplayData(object o)
        {
            // Data of any other type is ignored.
            if (o is InfoLineEntryData)
            {
                _data = (InfoLineEntryData)o;

                PreLabel.text = _data.Pre;
                InfoLabel.text = _data.Info;

                // Only a set ValueColor restyles the value label, giving it that color and a
                // shadow-and-outline effect offset by (2, 2); without one, the label keeps
                // whatever color and effect it already had.
                if (_data.ValueColor != null)
                {
                    InfoLabel.color = _data.ValueColor.Value;
                    InfoLabel.effectStyle = UILabel.Effect.ShadowAndOutline;
                    InfoLabel.effectDistance = new Vector2(2, 2);
                }
                AdditionalInfoLabel.text = _data.AdditionalInfo;
                Icon.SetIcon(_data.Type);
                ExplainLabel.text = _data.ExplainText;
            }
        }

        #endregion
    }

    public class InfoLineEntryData
    {
        public string Pre;
        public string Info;
        public string AdditionalInfo;
        public LineIconType Type;
        /// <summary>
        /// Null means the value label's current styling is kept.
        /// </summary>
        public Color? ValueColor;
        public string ExplainText;
    }
}
