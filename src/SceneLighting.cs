/*
 * Switches every light in shadowLights between soft shadows and no shadows, according to the flag
 * passed to ActivateShadows.
 */
using UnityEngine;

public class SceneLighting : MonoBehaviour 
{
	public Light[] shadowLights;

	public void ActivateShadows(bool activate)
	{

		if (activate)
		{
			for (int i = 0; i < shadowLights.Length; ++i)
			{
				shadowLights[i].shadows = LightShadows.Soft;
			}

		}
		else if (!activate)
		{

			for (int i = 0; i < shadowLights.Length; ++i)
			{
				shadowLights[i].shadows = LightShadows.None;
			}

		}
	}
}
