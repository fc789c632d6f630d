/*
 * Holds a level-to-graphics table that MapBuildingProperties adopts through
 * SetSubBuildingProperties.
 */
namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.BuildingProperties
{
  #region using directives


  using UnityEngine;

  using Utility;
  using Utility.Pooling;

  #endregion

  public class MapSubBuildingProperties : MonoBehaviour
  {
    #region Public fields

    public LevelGraphics[] Graphics;

    #endregion
  }
}
