/*
 * Canvas component with a nested Zenject factory for creating it through injection.
 */
using UnityEngine;

namespace RouteCreator
{
	public class EditFreeRoutesCanvas : MonoBehaviour
	{
		public class EditFreeRouteCanvasFactory : Zenject.Factory<EditFreeRoutesCanvas>
		{
		}
	}
}
