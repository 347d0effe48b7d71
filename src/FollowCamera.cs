using UnityEngine;

/// <summary>
/// Moves toward targetToFollow plus offSet each LateUpdate and turns the rotation toward
/// rotationOffSet when lookAt is off.
/// </summary>
[System.Serializable]
public class FollowCamera : FreeCamera, IAtractable
{
	public bool follow;
	public Space space;
	public float smooth;
	public Vector3 offSet;
	public Vector3 rotationOffSet;
	public Transform targetToFollow;
	
	protected Vector3 realOffSet;
	protected Vector3 newPosition;
	protected float originalSmooth;
	protected Vector3 newRotation;
	
	[HideInInspector]
	public float zoomFactor;
	
	//Metodo que seta as variaveis iniciais
	public virtual void Start()
	{
		base.Start();
		newPosition = position;
		newRotation = transform.eulerAngles;
		// Follow eases smooth back to this value at 0.1 × deltaTime per frame after a ForceField
		// has changed it.
		originalSmooth = smooth;
		
		zoomFactor = 1;
	}
	
	//Metodo ultilizado após o Update()
	public virtual void LateUpdate()
	{		
		//Se esta seguindo o target
		if(follow)				
		{
			// Follow runs before base.LateUpdate, so the look-at rotation is taken from this
			// frame's new position.
			Follow();
		}
		//Realiza o lookAt de FreeCamera
		base.LateUpdate();
	}
	
	//Metodo interno que segue o target com suavização
	protected void Follow()
	{
		//Lerp a posição
		position += (newPosition - position) * smooth * Time.deltaTime;
		
		//Lerp a rotação *EXPERIMENTAL*
		if(!lookAt)
			rotation = Quaternion.Slerp(rotation,Quaternion.Euler(newRotation+rotationOffSet),smooth);
		
		//Calcula a posição
		realOffSet = offSet * zoomFactor;
		
        // Falls back to the look target, so at least one of the two targets must be assigned.
        if (!targetToFollow)
            targetToFollow = targetToLook;

        if (space == Space.Self)
			realOffSet = targetToFollow.TransformDirection(realOffSet);
		
		// This goal is used by the next frame's lerp, so the camera always moves toward last
		// frame's goal plus any BeInfluenced push made since.
		newPosition = targetToFollow.position + realOffSet;
		
		//Calcula a rotação
		newRotation = Vector3.zero;
			
		//Smoth interno
		smooth = Mathf.Lerp(smooth,originalSmooth,0.1f*Time.deltaTime);
	}
	
	//Metodo para influenciar a camera
	public void BeInfluenced(float p_forcePower, Vector3 p_forceDirection, Vector3 p_rotationInfluence)
	{
		// The push lasts only until the next Follow recomputes newPosition and zeroes newRotation,
		// so each call nudges the camera for about one frame.
		newPosition += p_forcePower*p_forceDirection;
		newRotation += p_forcePower * p_rotationInfluence;
	}
	
	//Metodo que influencia a camera com a propria suavização do campo
	public virtual void ForceFieldEnter(ForceField field)
	{
		smooth = field.smooth;
	}
	
	//Metodo que influencia a camera com a propria suavização do campo	quando sair do campo
	public virtual void ForceFieldExit(ForceField field)
	{
		smooth = field.smooth;
	}
}
