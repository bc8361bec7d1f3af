/*
 * Serializable record tying a neighborhood, house and floor number to a prefab name.
 */
using System;

[Serializable]
public class MapPrefab
{
	public int neighborhood;
	public int house;
	public int floor;
	public string prefabName;
}
