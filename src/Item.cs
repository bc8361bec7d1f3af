using UnityEngine;

/// <summary>
/// A unique item, the prize of a mission in its neighborhood.
/// </summary>
public class Item : MonoBehaviour
{
	public Persistence.Neighborhood neighborhood;
}
