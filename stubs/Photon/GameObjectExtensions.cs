// Stand-in for Photon PUN's GameObject extension GetActive(): whether the object is active in the scene.
using UnityEngine;

public static class GameObjectExtensions
{
	public static bool GetActive(this GameObject target)
	{
		return target.activeInHierarchy;
	}
}
