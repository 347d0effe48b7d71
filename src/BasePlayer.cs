/*
 * Moves a GameObject through its CharacterController each frame, using a movement vector whose x
 * and z come from Move and whose y comes from Jump and ApplyGravity. Start caches the object's own
 * GameObject and Transform, makes sure a Rigidbody exists and sets it kinematic, then takes the
 * CharacterController. Update returns early while isKinematic is set. Otherwise it first shifts
 * the transform by any moving-platform compensation, then moves, applies gravity, and records the
 * player's position relative to activeGround for the next frame.
 */
using UnityEngine;

[AddComponentMenu("Branevia/Player/RigidBody Controller")]
public class BasePlayer : MonoBehaviour{
	
	[HideInInspector]
	public bool oldGroundState;
	
	/// <summary>
	/// Hides the inherited member and is only assigned in Start, so it is null until Start has run.
	/// </summary>
	[HideInInspector]
	public new Rigidbody
	rigidbody;
	
	[HideInInspector]
	public new Collider
	collider;
	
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
	maxSpeed = 6;
	
	public bool
	calculateGround = true;
	private bool
	_isGrounded;
	private bool
	_isKinematic;
	
	public GroundTester 
	groundTester;
	
	public bool
	movingPlatformSupport = true;
	
	private Vector3
	inAirDirection;
	private Vector3
	currentGlobalPosition;
	private Vector3
	currentLocalPosition;
	private Vector3
	platformCompensation;
	private float
	currentSpeed;
	private Vector3
	currentDirection;
	private Vector3
	cachedVelocity;
		
	public CharacterController 
	controller;
	public float
	gravity=-9.8f;
	public float
	jumpPower = 2f;
	public float
	height = 2f;
	public float
	radius = 1f;
	public bool
	useGravity = true;
	
	/// <summary>
	/// Horizontal part of movement; the setter leaves movement.y alone, so jump or fall speed
	/// survives a change of direction.
	/// </summary>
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
	
	/// <summary>
	/// Position raised by height. With height 2 and position (0,0,0) the head is at (0,2,0), and
	/// setting the head to (5,3,0) puts the position at (5,1,0).
	/// </summary>
	public Vector3 head{
		get{
			return transform.position + Vector3.up * height;
		}
		set{
			transform.position = value - Vector3.up * height;
		}
	}
	
	
	public Vector3 velocity {
		get{
			return rigidbody.velocity;
		}
		set {

		}
	}
	
	public Vector3 position {
		get{
			return transform.position;
		}
		set {
			transform.position = value;
		}
	}
	
	public Vector3 groundVelocity {
		get{
			return new Vector3(velocity.x, 0, velocity.z);
		}
		set{
			velocity = new Vector3(value.x, velocity.y, value.z);
		}
	}
	
	/// <summary>
	/// True when x or z of movement is non-zero. Assigning false zeroes both, while assigning true
	/// does nothing.
	/// </summary>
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
	/// Turning this on also clears every component of movement, and the flag is copied to the
	/// Rigidbody, so Start must have run first.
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
			rigidbody.isKinematic=value;
		}
	}
	
	public virtual void Start () {
		gameObject = base.gameObject;
		transform = gameObject.transform;
		activeGround = null;
		
		if (!calculateGround){
			isGrounded = false;
		}
		
		// Unity objects convert to false when missing, so a Rigidbody with frozen rotation is
		// added only when the object has none.
		if (!(rigidbody = gameObject.GetComponent<Rigidbody>())){
			rigidbody = gameObject.AddComponent<Rigidbody>();
			rigidbody.freezeRotation = true;
		}
		// A kinematic body is not moved by the physics engine, so it cannot work against the
		// controller's own moves.
		rigidbody.isKinematic = true;
		controller =  GetComponent<CharacterController>();
		// A CharacterController is a Collider, so the collider field refers to the controller.
		collider = controller;
	}
	
	public virtual void Update(){
		if (isKinematic){
			return ;
		}
				
		if (movingPlatformSupport){
			// Compensation is reset each frame so a shift from an earlier frame is never applied
			// twice.
			platformCompensation = Vector3.zero;
			CalculatePlatformCompensation();
			if (platformCompensation != Vector3.zero){
				transform.position += platformCompensation;
			}
		}
		// Move takes a displacement, so movement acts as units per second. For example, x = 6 with
		// deltaTime 0.02 moves 0.12.
		controller.Move(movement * Time.deltaTime);
		if (useGravity){
			ApplyGravity();
		}
	
		// Saves both the world position and the position in the ground's local space, so the next
		// frame can see how far the ground carried that local point.
		if (movingPlatformSupport && activeGround != null){
			currentGlobalPosition = transform.position;
			currentLocalPosition = activeGround.InverseTransformPoint(transform.position);
		}
	}
	
	/// <summary>
	/// While nothing is touching below, y gains -9.8 per second, about -4.9 after half a second of
	/// falling; contact below sets it back to 0.
	/// </summary>
	void ApplyGravity(){
		if ((controller.collisionFlags & CollisionFlags.Below) == 0){
			movement.y += -9.8f * Time.deltaTime;
		}else{
			movement.y = 0;
		}
	}
	
	/// <summary>
	/// Where the stored local point lies now, minus where it was. If the platform moved 1 unit
	/// along x, the compensation is (1,0,0). activeGround is then cleared, so this only repeats if
	/// it is assigned again.
	/// </summary>
	void CalculatePlatformCompensation(){
		if (activeGround != null){
			var newGlobalPos = activeGround.TransformPoint(currentLocalPosition);
			platformCompensation = newGlobalPos - currentGlobalPosition;
		}
		activeGround = null;
	}
	
	/// <summary>
	/// Changes only the horizontal components; vertical speed from gravity or Jump is kept.
	/// </summary>
	public virtual void Move (Vector3 p_movement){
		movement.x = p_movement.x;
		movement.z = p_movement.z;
	}
	
	/// <summary>
	/// Sets all three components, vertical included.
	/// </summary>
	public virtual void Move (Vector3 p_movement, bool yMovement){
		movement.x = p_movement.x;
		movement.z = p_movement.z;
		movement.y = p_movement.y;
	}
	
	/// <summary>
	/// Launch speed sqrt(2·h·|g|) rises to a height of jumpPower. With jumpPower 2 and gravity -9.8
	/// this is sqrt(39.2) ≈ 6.26.
	/// </summary>
	public void Jump(){
		inAirDirection.x = movement.x;
		inAirDirection.z = movement.z;
		movement.y = Mathf.Sqrt(2*jumpPower * Mathf.Abs(gravity));

	}
	
	/// <summary>
	/// Zeroes horizontal movement only, so a jump or fall in progress carries on.
	/// </summary>
	public void Stop(){
		Move(Vector3.zero);
	}

}
