/*
 * Shake settings that Attack.ControlShakes fires once past frame, marking shaked.
 */
using UnityEngine;

[System.Serializable]
public class CameraShake
{
    public int frame;
    [HideInInspector]
    public bool shaked;
    public int times = 6;
    public float position = 0.1f;
    public float amount = 0.3f;
}
