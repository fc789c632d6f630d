/*
 * Empty MonoBehaviour base from which combat UI displayers such as AbstractEndUi derive.
 */
using UnityEngine;

namespace LpClient.Combat.UI
{
	public abstract class AbstractUIDisplayer : MonoBehaviour
	{
	}
}
