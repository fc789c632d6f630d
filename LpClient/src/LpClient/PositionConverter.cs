/*
 * Empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace LpClient
{
  public class PositionConverter : MonoBehaviour
  {
  }
}
