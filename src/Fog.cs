/*
 * Sets the global fog colour from fogColor once, at Start.
 */
using UnityEngine;

public class Fog : MonoBehaviour
{
	public Color fogColor;

	void Start()
	{
		RenderSettings.fogColor = fogColor;
	}
}
