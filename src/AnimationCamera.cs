/*
 * Serializable data pairing a camera with its activation frame and a done flag.
 */
using UnityEngine;

[System.Serializable]
public class AnimationCamera  {
	#region Serialized Fields
	public int frameToActivate;
	public bool wasActivated;
    public Camera camera;
    #endregion
}
