using UnityEngine;
using System.Collections;

//CLASSE BASE PARA CAMERA. USADA PARA FOLLOWCAMERA
public class FreeCamera : MonoBehaviour 
{
	//Variaveis de lookAt
	public Transform targetToLook;
	/// <summary>
	/// When true, LateUpdate turns toward targetToLook, which must then be assigned.
	/// </summary>
	public bool lookAt;
	public float lookSmooth;
	
	//Variaveis para acesso rapido caso comuns
	[HideInInspector]
	public Transform transform;
	
	[HideInInspector]
	public GameObject gameObject;
	
	[HideInInspector]
	public Camera camera;
	
	//Emcapsulation Getter e Setter
	public float farClip
	{
		get{return camera.farClipPlane;}
		set{camera.farClipPlane = value;}
	}
	
	//Emcapsulation Getter e Setter
	public float dolly
	{
		get 	{ return transform.eulerAngles.z; }
		set 	{ transform.eulerAngles = new Vector3(transform.eulerAngles.x,transform.eulerAngles.y, value); }
	}
					
	//Emcapsulation Getter e Setter
	public Vector3 position
	{
		get{ return transform.position; }
		set { transform.position = value; }
	}
	
	public Quaternion rotation
	{
		get{ return transform.rotation;}
		set{ transform.rotation = value;}
	}
	
	public Vector3 localEulerAngles
	{
		get { return transform.localEulerAngles;}
		set { transform.localEulerAngles = value;}
	}
	
	public Vector3 eulerAngles
	{
		get { return transform.eulerAngles;}
		set { transform.eulerAngles = value;}
	}
	
	//Getters rapidos são configurados na inicialização
	public virtual void Start()
	{
		// These fields hide the inherited members and stay null until Start, so position,
		// rotation, dolly, eulerAngles and farClip must not be used before it.
		gameObject = base.gameObject;
		transform = base.transform;
		camera = base.camera;
	}
	
	//Metodo que olha para o target com efeito de suavização
    public virtual void LateUpdate()
	{		
		//Se lookAt for true
		if(lookAt)
			//Slerp a rotação olhando para o target
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(targetToLook.position-transform.position),
			                                      lookSmooth*Time.deltaTime);
	}
	
	/// <summary>
	/// Only one DoShake runs at a time; Shake calls made while it runs are dropped.
	/// </summary>
	bool shaking;
	
	//Metodo que inicia um shake
	public virtual void Shake(float p_amount, int p_times, float p_position)
	{
		if(!shaking)
			StartCoroutine(DoShake(p_amount, p_times, p_position));
	}
	
	//Coroutine do shake
	public IEnumerator DoShake(float p_amount, int p_times, float p_position)
	{
		int side = 1;
		shaking = true;
		
		//Enquanto times for maior que 0
		while(p_times>0)
		{
				// Roll is a random 0.3 to 1 share of p_amount and changes sign each step: with
				// p_amount 5, each step lands between 1.5 and 5 degrees, on alternating sides.
				dolly = p_amount * side * UnityEngine.Random.Range (0.3f, 1f);
				p_times--;
				
				//Side serve para alternar as direções, ou seja, direita, esquerda, direita, esquerda.. -1 e 1
				side = side * -1;
				
				// The offsets add up over the steps. In FollowCamera the follow lerp pulls the
				// camera back toward its goal.
				transform.position += transform.up * Random.Range(-1.0f, 1.0f) * p_position;
				transform.position += transform.right * Random.Range(-1.0f, 1.0f) * p_position;

                // One step every 0.02 s, so p_times 10 lasts about 0.2 s.
                yield return new WaitForSeconds(0.02f);
		}
		
		shaking = false;
	}
}
