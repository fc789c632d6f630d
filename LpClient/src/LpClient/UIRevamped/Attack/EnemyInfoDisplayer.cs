/*
 * Holds references to the enemy's level label, name label and resource bar list; its Start and
 * Update bodies are empty, so it fills nothing itself.
 */
using Common.Localization;
using LpClient.GalaxyMap;
using LpClient.GalaxyMap.SearchSystem;
using LpClient.GameEvents;
using LpClient.GUI.Generic.CollectionEntries;
using LpClient.Localization;
using UnityEngine;

namespace LpClient.UIRevamped.Attack
{
  public class EnemyInfoDisplayer : MonoBehaviour
  {
    public UILabel UserLevelLabel;
    public UILabel UserNameLabel;
    public ListEntries ResourceBarsEntries;

    private void Start()
    {

    }

    private void Update()
    {

    }
  }
}
