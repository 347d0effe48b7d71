/*
 * Casts a ray down from a capsule's mid-height for 0.6 of its height against layerMask, and
 * records the hit and the ground it touched. With height 2, the ray starts 1 up and ends 0.2 below
 * the origin.
 */
using UnityEngine;
using System;

[Serializable()]
public class GroundTester{
	public RaycastHit groundHit;
	Ray ray;
	
	public bool debugMode = false;
	public LayerMask layerMask;
	
	[HideInInspector]
	public Transform touchedGround;
	
	public bool IsGrounded(CapsuleCollider collider){
		Transform transform = collider.transform;
		ray = new Ray(transform.position + transform.up * collider.height * 0.5f, -transform.up);
		if (debugMode){
			Debug.DrawLine(ray.origin, ray.origin + ray.direction*collider.height * 0.6f);
		}
		if (Physics.Raycast(ray, out groundHit, collider.height * 0.6f, layerMask)) {
			touchedGround = groundHit.transform;
			return true;
		}else {
			touchedGround = null;
			return false;
		}
	}
}
