/*
 * Component whose Start and Update are empty; it has no effect.
 */
using UnityEngine;

namespace HouseScene
{
	public class DebugTool : MonoBehaviour
	{
		
		void Start ()
		{
		
		}
		
		void Update ()
		{
		}

	}
}
