/*
 * Serializable projectile settings: prefab, launch point, frame, launched flag, aim offset and
 * travel time.
 */
using UnityEngine;

[System.Serializable]
public class Bullet
{
    public GameObject projectile;
    public Transform launchLocation;
	public int frame;
	public bool launched;
	public Vector3 directionOffset;
	public float travelTime = 1.0f;
}
