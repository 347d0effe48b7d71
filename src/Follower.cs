/*
 * Copies the target's position on the chosen axes with per-axis offsets, then clamps the chosen
 * axes to their min and max. It runs in LateUpdate, after the target's Update has moved it this
 * frame. Axes that are not followed keep this object's own coordinate but can still be clamped.
 */
using UnityEngine;

public class Follower : MonoBehaviour {
    public Transform target;
    public bool constrainedX, constrainedZ, constrainedY;
    public bool followX, followZ, followY;
    public float minX, maxX, minZ, maxZ, minY, maxY;
    public float offsetX, offsetY, offsetZ;

	void LateUpdate () {
        Vector3 tmpPosition = transform.position;
        if (followX) {
            tmpPosition.x = target.position.x + offsetX;
        }
        if (followY) {
            tmpPosition.y = target.position.y + offsetY;
        }
        if (followZ) {
            tmpPosition.z = target.position.z + offsetZ;
        }

        if (constrainedX) {
            tmpPosition.x = Mathf.Clamp(tmpPosition.x, minX, maxX);
        }
        if (constrainedY) {
            tmpPosition.y = Mathf.Clamp(tmpPosition.y, minY, maxY);
        }
        if (constrainedZ) {
            tmpPosition.z = Mathf.Clamp(tmpPosition.z, minZ, maxZ);
        }
		transform.position = tmpPosition;
	}
}
