/*
 * Turns raw Unity mouse input into per-object mouse events. During Update, each enabled object
 * that has something to hit (a texture, or a text field) queues itself in the static
 * _mouseHitBuffer. The stage later calls InputUpdate on each queued object in reverse order, and
 * the first object whose hit test passes claims the pointer through the static _mouseUsed flag.
 * InputUpdate then runs a state machine that advances one state per call and dispatches OVER, OUT,
 * DOWN, UP, CLICK and related events. PushState and PopState carry an inherited mouse-enable flag
 * down the display tree and must be called in pairs.
 */
using UnityEngine;

public class GUIInteractiveObject : GUIDisplayObject
{
    /// <summary>
    /// States of the mouse machine. The D_ states cover a pointer that arrived with the button
    /// already held, so they never produce MOUSE_DOWN or MOUSE_CLICK.
    /// </summary>
    protected enum MouseState
    {
        IDLE,
        OVER,
        STAY,
        OUT,
        DOWN,
        H_STAY,
        H_OUT,
        CLICK,
        UP,
        D_IDLE,
        D_OVER,
        D_STAY,
        D_UP
    }

    /// <summary>
    /// Objects queued during the current display pass, in the order their Update ran; the stage
    /// clears this buffer and consumes it.
    /// </summary>
    protected static XQueue<GUIInteractiveObject> _mouseHitBuffer;

    /// <summary>
    /// Set by the first non-stage object that claims the pointer in an input pass, so objects
    /// checked later cannot also count as over; the stage resets it each pass.
    /// </summary>
    protected static bool _mouseUsed;

    private bool _mouseEnabled;

    private MouseState _mouseState;

    private Rect _inputViewport;

    private bool _isOwner;

    private bool _isMouseDown;

    private bool _isMouseOver;

    /// <summary>
    /// Time.time of the last click, compared with doubleClickTime to decide whether to raise
    /// MOUSE_DOUBLE_CLICK.
    /// </summary>
    private float _lastClickTime;

    /// <summary>
    /// Maximum seconds between two clicks for the second to count as a double click. The check uses
    /// &lt;=, so with 0.3, clicks at 1.0 and 1.25 qualify (0.25 apart).
    /// </summary>
    public float doubleClickTime;

    /// <summary>
    /// Latest scroll-wheel axis value times ten; every CheckWheel call rewrites it, including with
    /// zero.
    /// </summary>
    public float wheelDelta;

    public GUIInteractiveObject() : this(defaultName)
    {
    }

    public GUIInteractiveObject(string p_name)
        : base(p_name)
    {
        _isMouseDown = false;
        _isMouseOver = false;
        _mouseState = MouseState.IDLE;
        _mouseEnabled = true;
    }

    public virtual bool mouseEnabled
    {
        set
        {
            _mouseEnabled = value;
        }
        get { return _mouseEnabled;}
    }

    /// <summary>
    /// A held button reads as down only after one press start has been seen. While the static
    /// _firstMouse is true, this returns true only on the frame the button goes down and then
    /// clears the flag, so a button already held before that reads as up.
    /// </summary>
    private bool mouseDown
    {
        get
        {
            if (!Input.GetKey(KeyCode.Mouse0)) return false;

            if (_firstMouse)
            {
                _firstMouse = !Input.GetMouseButtonDown(0);

                return Input.GetKeyDown(KeyCode.Mouse0);
            }

            return true;
        }
    }

    /// <summary>
    /// Static AND of the mouse-enable flags of every object whose PushState is currently open;
    /// Update queues an object only when both this and the object's own flag are true.
    /// </summary>
    private static bool _hierarchyMouseEnabled = true;

    private static bool _firstMouse = true;

    /// <summary>
    /// Value of _hierarchyMouseEnabled before this object's PushState narrowed it; PopState puts it
    /// back.
    /// </summary>
    private bool _stateMouseEnabled = true;

    protected override void PushState()
    {
        base.PushState();

        _stateMouseEnabled = _hierarchyMouseEnabled;

        // Disabling a container therefore disables hit-testing for everything pushed inside it,
        // until the container's PopState.
        _hierarchyMouseEnabled = _mouseEnabled && _hierarchyMouseEnabled;
    }

    protected override void PopState()
    {
        base.PopState();

        _hierarchyMouseEnabled = _stateMouseEnabled;
    }
    
    private void CheckWheel()
    {
        // The axis is scaled by 10, so a wheel reading of 0.1 gives wheelDelta 1; any non-zero
        // value raises MOUSE_WHEEL.
        if (Mathf.Abs(wheelDelta = Input.GetAxis("Mouse ScrollWheel") * 10) > 0)
        {
            Dispatch(GUIMouseEventType.MOUSE_WHEEL);
        }
    }

    private void CheckMove()
    {
        // Raises at most one MOUSE_MOVE per call, even when both axes moved.
        if (Mathf.Abs(Input.GetAxis("Mouse X")) > 0)
        {
            Dispatch(GUIMouseEventType.MOUSE_MOVE);
        }
        else if (Mathf.Abs(Input.GetAxis("Mouse Y")) > 0)
        {
            Dispatch(GUIMouseEventType.MOUSE_MOVE);
        }
    }

    private void RunMouseFSM()
    {
        // Each call makes at most one transition, so a state such as OVER or DOWN dispatches its
        // event on the call after it is entered. For example, hover then press passes through
        // IDLE, OVER (MOUSE_OVER), STAY, DOWN (MOUSE_DOWN), H_STAY over successive passes.
        switch (_mouseState)
        {
            case MouseState.IDLE:
                // A button that is already down when the pointer arrives leads into the D_ branch
                // instead of a normal press.
                if (_isMouseDown)
                {
                    _mouseState = MouseState.D_IDLE;
                    break;
                }
                if (_isMouseOver)
                {
                    _mouseState = MouseState.OVER;
                    break;
                }
                break;
            case MouseState.OVER:
                Dispatch(GUIMouseEventType.MOUSE_OVER);
                _mouseState = MouseState.STAY;
                break;
            case MouseState.STAY:
                Dispatch(GUIMouseEventType.MOUSE_STAY);
                CheckWheel();
                CheckMove();
                if (!_isMouseOver)
                {
                    _mouseState = MouseState.OUT;
                    break;
                }
                if (_isMouseDown)
                {
                    _mouseState = MouseState.DOWN;
                    break;
                }
                break;
            case MouseState.DOWN:
                Dispatch(GUIMouseEventType.MOUSE_DOWN);
                _mouseState = MouseState.H_STAY;
                break;
            case MouseState.OUT:
                Dispatch(GUIMouseEventType.MOUSE_OUT);
                _mouseState = MouseState.IDLE;
                break;
            case MouseState.H_STAY:
                Dispatch(GUIMouseEventType.MOUSE_STAY);
                // While the button is held over the object, both STAY and HOLD fire on every pass.
                Dispatch(GUIMouseEventType.MOUSE_HOLD);
                CheckWheel();
                CheckMove();
                if (!_isMouseOver)
                {
                    _mouseState = MouseState.H_OUT;
                    break;
                }
                if (!_isMouseDown)
                {
                    _mouseState = MouseState.CLICK;
                    break;
                }
                break;
            case MouseState.H_OUT:
				// Leaving while the button is held ends the press with UP and OUT but no CLICK.
				Dispatch(GUIMouseEventType.MOUSE_UP);
				Dispatch(GUIMouseEventType.MOUSE_OUT);
				_mouseState = MouseState.IDLE;
                break;
            case MouseState.CLICK:
                Dispatch(GUIMouseEventType.MOUSE_UP);
                Dispatch(GUIMouseEventType.MOUSE_CLICK);
                // CLICK is reached only from H_STAY, that is, from a press that began over this
                // object and was released over it.
                if (Time.time - _lastClickTime <= doubleClickTime)
                {
                    Dispatch(GUIMouseEventType.MOUSE_DOUBLE_CLICK);
                }
                _lastClickTime = Time.time;
                // Goes back to STAY rather than OVER, because the pointer is still over the
                // object.
                _mouseState = MouseState.STAY;
                break;
            case MouseState.UP:
                Dispatch(GUIMouseEventType.MOUSE_UP);
                _mouseState = MouseState.IDLE;
                break;
            case MouseState.D_IDLE:
                if (!_isMouseDown)
                {
                    _mouseState = MouseState.IDLE;
                    break;
                }
                if (_isMouseOver)
                {
                    _mouseState = MouseState.D_OVER;
                    break;
                }
                break;
            case MouseState.D_OVER:
                {
                    Dispatch(GUIMouseEventType.MOUSE_OVER);
                    _mouseState = MouseState.D_STAY;
                }
                break;
            case MouseState.D_STAY:
                {
                    Dispatch(GUIMouseEventType.MOUSE_STAY);
                    CheckWheel();
                    CheckMove();
                    // Releasing over the object after dragging in gives MOUSE_UP only, never a
                    // click.
                    if (!_isMouseDown)
                    {
                        _mouseState = MouseState.D_UP;
                        break;
                    }
                    if (!_isMouseOver)
                    {
                        _mouseState = MouseState.OUT;
                        break;
                    }
                }
                break;
            case MouseState.D_UP:
                {
                    Dispatch(GUIMouseEventType.MOUSE_UP);
                    _mouseState = MouseState.STAY;
                }
                break;
        }
    }

    /// <summary>
    /// InputUpdate is protected, so a subclass such as GUIStage cannot call it through a
    /// GUIInteractiveObject reference; this wrapper, declared in this class, can.
    /// </summary>
    protected void baseInputUpdate(GUIInteractiveObject p_element)
    {
        p_element.InputUpdate();
    }

    protected override void Update()
    {
        // Captured here so that InputUpdate, which the stage runs later, tests against the
        // viewport this object had during its display pass.
        _inputViewport = displayState.viewPort;

        // Queue order matters: the stage reads the buffer from the end, so objects queued later
        // get the first chance at the pointer.
        if (_mouseEnabled && _hierarchyMouseEnabled)
        {
            if (texture != null)
            {
                // hit test there buffering button and other interactive elements buffering
                _mouseHitBuffer.Add(this);
            }
            else 
            {
                if (this is GUITextField)
                {
                    _mouseHitBuffer.Add(this);
                }
                else if (this is GUIBitmap && (this as GUIBitmap).texture != null)
                {
                    _mouseHitBuffer.Add(this);
                }
            }
        }

        base.Update();
    }

    protected void InputUpdate()
    {
        // The stage is never limited by a viewport and never consumes the pointer, so objects
        // checked after it can still claim it.
        bool isStage = this is GUIStage;

        // when the mouse position is within the viewport, being inputViewport the rect bounds the output
        Vector2 newMousePosition = (stage.mousePosition - new Vector2(_inputViewport.x, _inputViewport.y));
        float viewWidth = _inputViewport.width;
        float viewHeight = _inputViewport.height;

        // Example: a viewport at (100, 50) sized 200x100 with the mouse at (150, 80) gives (50,
        // 30), which is inside; the mouse at (90, 80) gives x = -10, which is outside.
        bool bInViewport = ((newMousePosition.x >= 0 && newMousePosition.x <= viewWidth && newMousePosition.y >= 0 && newMousePosition.y <= viewHeight) || isStage);

        _isOwner = false;
        _isMouseOver = bInViewport && LocalHitTest(mousePosition);
        // The first claimant wins; ProcessInput walks the buffer backwards, so the winner is the
        // most recently queued object that was hit.
        if (_isMouseOver && !_mouseUsed)
        {
            _mouseUsed = isStage ? false : true;
            _isOwner = true;
        }
        // A non-stage object that was hit but lost to an earlier claimant is treated as not over.
        _isMouseOver = _isMouseOver && (_isOwner || isStage);

        _isMouseDown = mouseDown;
        RunMouseFSM();
    }

    /// <summary>
    /// The event is forwarded to the base dispatcher as the enum's integer value.
    /// </summary>
    public void AddListener(GUIMouseEventType p_mouse_event, GUIEventHandler p_callback)
    {
        AddListener((int)p_mouse_event, p_callback);
    }

    public void RemoveListener(GUIMouseEventType p_mouse_event, GUIEventHandler p_callback)
    {
        RemoveListener((int)p_mouse_event, p_callback);
    }

    /// <summary>
    /// toggle all added callback functions
    /// </summary> 
    public void Dispatch(GUIMouseEventType p_mouse_event, params object[] p_args)
    {
        Dispatch((int)p_mouse_event, p_args);
    }
}
