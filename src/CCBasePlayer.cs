/*
 * Character controller that moves only through a CharacterController, which Start adds and sizes
 * from height when the object has none. Each Update applies gravity from last frame's grounded
 * state and works out how far the moving platform carried the player. It then picks a horizontal
 * direction with air drift and moves by that velocity plus the platform shift. After the move it
 * raycasts down to find the ground it stands on, stores the position relative to that ground, and
 * refreshes the grounded flags. velocity is derived from the positions recorded just before and
 * after that Move.
 */
using UnityEngine;

public class CCBasePlayer:MonoBehaviour{
			
	/// <summary>
	/// Grounded state from the previous Update; comparing it with _isGrounded detects the frame the
	/// player left the ground.
	/// </summary>
	[HideInInspector]
	public bool oldGroundState;
	
	[HideInInspector]
	public new CharacterController
	controller;
	
	[HideInInspector]
	public new Transform
	transform;
	
	[HideInInspector]
	public new GameObject
	gameObject;
	
	[HideInInspector]
	public Transform
	activeGround;
	
	[HideInInspector]
	public Vector3
	movement;
	
	public float
	gravity=-9.8f;
	public float
	jumpPower = 2f;
	public float
	height = 2f;
	public float
	radius = 1f;
	
	public bool
	movingPlatformSupport = true;
	
	/// <summary>
	/// Positions just before and after controller.Move, used to derive velocity.
	/// </summary>
	private Vector3
	lastPosition;
	private Vector3
	nextPosition;
	
	private bool
	_isGrounded;
	
	private bool
	_isKinematic;
	
	private RaycastHit
	movingPlatformHit;
	private Vector3
	inAirDirection;
	private Vector3
	currentGlobalPosition;
	private Vector3
	currentLocalPosition;
	private Vector3
	platformCompensation;
	private Vector3
	currentDirection;
	private Vector3
	actualMovement;
	
	[HideInInspector]
	public Vector3 groundMovement {
		get {
			return new Vector3(movement.x, 0, movement.z);
		}
		set {
			movement.x = value.x;
			movement.z = value.z;
		}
	}
	
	public Vector3 head{
		get{
			return transform.position + Vector3.up * height;
		}
		set{
			transform.position = value - Vector3.up * height;
		}
	}
	
	/// <summary>
	/// Last frame's displacement, platform shift included, divided by the current deltaTime. A 0.1
	/// step at 0.02 s gives 5 units per second.
	/// </summary>
	public Vector3 velocity {
		get{
			return (nextPosition - lastPosition)/Time.deltaTime;
		}
		set {
		}
	}
	
	public bool isMoving{
		get{
			return groundMovement != Vector3.zero;
		}
		set {
			if (!value){
				groundMovement = Vector3.zero;
			}
		}
	}
	
	public bool isGrounded{
		get{
			return _isGrounded;
		}
		set {

		}
	}
	
	/// <summary>
	/// True when moving downward and the last Move touched something below.
	/// </summary>
	public bool hitGround{
		get{
			return movement.y < 0 && (controller.collisionFlags & CollisionFlags.Below) != 0;
		}
		set{}
	}
	
	/// <summary>
	/// Only clears movement; Update returns early while this is set.
	/// </summary>
	public bool isKinematic{
		get{
			return _isKinematic;
		}
		set{
			_isKinematic = value;
			if (_isKinematic){
				movement = Vector3.zero;
			}
		}
	}
	
	public virtual void Start () {
		gameObject = base.gameObject;
		transform = gameObject.transform;
		activeGround = null;
		
		// A CharacterController already on the object is used as it is. A new one gets this
		// height, and its center is raised by half the height so it spans from the origin upward:
		// height 2 gives center (0,1,0).
		if (controller = (CharacterController)gameObject.GetComponent(typeof(CharacterController))){
		}else{
			controller = (CharacterController) gameObject.AddComponent(typeof(CharacterController));
			controller.height = height;
			controller.center = new Vector3(0,height/2f,0);
		}
	}
	
	public virtual void Update(){
		if (isKinematic){
			return ;
		}
		//выполняем вычисления гравитации
		ApplyGravity();
			
		// Cleared every frame so a platform shift is only applied on the frame it was measured.
		platformCompensation = Vector3.zero;
		
		//если персонаж взаимодействует с платформой - рассчитываем изменения
		if (movingPlatformSupport){
			// Same local-point comparison as the stored positions below. activeGround is cleared
			// and is only set again by the raycast after the move.
			if (activeGround != null){
				var newGlobalPos = activeGround.TransformPoint(currentLocalPosition);
				platformCompensation = newGlobalPos - currentGlobalPosition;
			}
			activeGround = null;
		}
		
		currentDirection = movement;
		// In the air with input, that input is remembered. Without input, the player drifts in the
		// remembered direction, which shrinks to 95% each frame: 4 becomes 3.8, then 3.61.
		if (!isGrounded){
			if (isMoving){
				currentDirection = movement;
				inAirDirection = movement;
			}else {
				currentDirection = inAirDirection;
				inAirDirection *= 0.95f;
			}
						
			// The player was grounded last frame and is not now, so any downward speed is dropped
			// and the fall starts from zero.
			if (oldGroundState != _isGrounded && movement.y < 0){
				movement.y = 0;
			}
		}
		
		actualMovement.x = currentDirection.x;
		actualMovement.y = movement.y;
		actualMovement.z = currentDirection.z;

		lastPosition = transform.position;

		// The platform shift is already a distance, so it is added after the velocity is scaled by
		// deltaTime.
		controller.Move(actualMovement * Time.deltaTime + platformCompensation);

		nextPosition = transform.position;
				
		if (movingPlatformSupport){
			//если можем взаимодействовать с платформой, проверяем, взаимодействуем ли с ней
			if ((controller.collisionFlags & CollisionFlags.Below) != 0){
				// The ray starts 1.5 up along the transform's up axis and is 1.6 long, so it
				// reaches 0.1 below the origin. It is only cast when the move touched something
				// below.
				if (Physics.Raycast(transform.position + transform.up *1.5f, -transform.up, out movingPlatformHit, 1.6f)) {
						activeGround = movingPlatformHit.transform;
				}
			}
			//если взаимодействуем - сохраняем изменения положения
			if (activeGround != null){
				currentGlobalPosition = transform.position;
				currentLocalPosition = activeGround.InverseTransformPoint(transform.position);
			}
		}
		// The old flag must be saved before it is refreshed, or the left-ground check above could
		// never see a change.
		oldGroundState = _isGrounded;
		_isGrounded = controller.isGrounded;
	}
	//расчет гравитации
	void ApplyGravity(){
		if (!isGrounded){
			movement.y += gravity * Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Changes only the horizontal components; vertical speed is kept.
	/// </summary>
	public virtual void Move (Vector3 p_movement){
		movement.x = p_movement.x;
		movement.z = p_movement.z;
	}
	
	/// <summary>
	/// Seeds the air drift with current input and sets the launch speed
	/// sqrt(2·jumpPower·|gravity|), about 6.26 for the defaults.
	/// </summary>
	public void Jump(){
		inAirDirection.x = movement.x;
		inAirDirection.z = movement.z;
		movement.y = Mathf.Sqrt(2*jumpPower * Mathf.Abs(gravity));
	}

}
