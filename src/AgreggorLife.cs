/*
 * Each frame turns this object toward the camera and sets a bar's X scale from the player's energy
 * clamped to 0..1: energy 1 gives scale 0, and energy 0.5 gives half the maximum.
 */
using UnityEngine;

public class AgreggorLife : MonoBehaviour {
	private float _life;
	private Transform _thisTransform;
	public Transform lifeTextureTransform;
	public Camera mainCamera;
	public ActionPlayer player;
	
	private void Start() {
		SetLife(1f);
		
		_thisTransform = transform;
	}
	
	private void Update() {
		_thisTransform.LookAt(mainCamera.transform.position);
		SetLife(player.energy);
	}
	
	public void SetLife(float p_value) {
		_life = Mathf.Clamp(p_value, 0f, 1f);
		lifeTextureTransform.localScale = new Vector3((1-_life)*0.1926956f, lifeTextureTransform.localScale.y, lifeTextureTransform.localScale.z);
	}
}
