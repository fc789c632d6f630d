/*
 * A behaviour with empty Start and Update methods; it does nothing.
 */
using UnityEngine;

namespace LpClient.GameState
{
	public class ManageStateController : MonoBehaviour 
	{
		void Start()
		{
		}
			
		void Update()
		{
		}
	}
}
