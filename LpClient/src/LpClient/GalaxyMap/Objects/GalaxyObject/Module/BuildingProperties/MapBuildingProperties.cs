/*
 * Selects which level-specific graphics object a map building shows. SetGraphics hides every
 * configured object, then shows the one for the highest configured level not above the requested
 * level and records it as CurrentGraphics. The level table can be taken from a
 * MapSubBuildingProperties component.
 */
namespace LpClient.GalaxyMap.Objects.GalaxyObject.Module.BuildingProperties
{
  #region using directives

  using System;
  using System.Linq;

  using Utility;

  using UnityEngine;

  #endregion

  [Serializable]
  public class LevelGraphics
  {
    #region Public

    public int Level;

    public GameObject GameObject;

    #endregion
  }

  public class MapBuildingProperties : MonoBehaviour, BuildingSystem.Building.IBuildingProperties
  {
    #region Fields

    public LevelGraphics[] Graphics;

    #endregion

    #region Props

    /// <summary>
    /// Represents currently active gameobject
    /// </summary>
    public GameObject CurrentGraphics
    {
      get;
      set;
    }

    #endregion

    #region Public methods

    public void SetSubBuildingProperties(MapSubBuildingProperties mapSubBuildingProperties)
    {
      // Shares the sub-building's array rather than copying it.
      Graphics = mapSubBuildingProperties.Graphics;
    }

    public void SetGraphics(int level)
    {
      var transformsToDisable = Graphics.Select(g => g.GameObject.transform).ToArray();
      transformsToDisable.SetState(false);

      LevelGraphics graphics = GetGraphics(level);
      // When no level matches, every object stays hidden and CurrentGraphics keeps its earlier
      // value.
      if (graphics != null)
      {
        CurrentGraphics = graphics.GameObject;
        graphics.GameObject.SetState(true);
      }
    }

    #endregion

    #region Private methods

    private LevelGraphics GetGraphics(int level)
    {
      // Raised first so the loop's first pass tests the requested level itself. With entries for
      // levels 1 and 5, a request for 3 checks 3, 2, then 1 and returns level 1. A level of 0 or
      // below is checked once and gives null if absent.
      level++;
      LevelGraphics graphics;
      do
      {
        level--;
        graphics = Graphics.FirstOrDefault(g => g.Level == level);
      } while (graphics == null && level > 0);

      return graphics;
    }

    public void Reset()
    {
      CurrentGraphics = null;
      // After this, Graphics must be set again before SetGraphics is called.
      Graphics = null;
    }

    #endregion
  }
}
