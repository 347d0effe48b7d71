/*
 * Serializable effect spawn descriptor. position is the reference's position plus offset rotated
 * into the reference's orientation. Example: offset (0,0,1) gives one unit in front of the
 * reference.
 */
using UnityEngine;

[System.Serializable]
public class VisualEffect {
	
	#region Serialized Fields
	public GameObject effect;
    public Transform reference;
	public Vector3 offset;
	public int frame;
	public bool launched;
	public bool putAsChild;
    #endregion


    #region Public Properties
    public Vector3 position      { 
		get{
    	    return (reference.position + reference.transform.TransformDirection(offset));
		}
	}
    #endregion
}
