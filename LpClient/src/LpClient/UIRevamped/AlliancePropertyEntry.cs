/*
 * Shows one alliance property row in a collection, filling its name, info text and line icon from
 * an AlliancePropertyEntryData.
 */
using Common.Localization;
using LpClient.GUI.Generic.CollectionEntries;
using UnityEngine;

namespace LpClient.UIRevamped
{
  public class AlliancePropertyEntry : MonoBehaviour, ICollectionEntry
  {
    public UILabel Name;
    public UILabel Info;
    public LineIcon Icon;

    private AlliancePropertyEntryData _data;

    public void DisplayData(object o)
    {
      // Objects of any other type are ignored, and the row keeps showing its previous data.
      var data = o as AlliancePropertyEntryData;
      if (data != null)
      {
        _data = data;
        Name.text = _data.Name;
        Info.text = _data.Info;
        Icon.SetIcon(_data.Type);
      }
    }
  }

  public class AlliancePropertyEntryData
  {
    public string Name { get; set; }
    public string Info { get; set; }
    public LineIconType Type { get; set; }
  }
}
