/*
 * Root of the display tree and driver of each GUI event. A single lazily created instance owns the
 * shared hit buffer. Display reads Event.current, so it has to run inside OnGUI. On Layout events
 * it measures delta time; on every other event it checks for a resize, resets the per-pass display
 * and mouse state, draws the tree inside a GL matrix push, and then runs input over the queued
 * objects, newest first.
 */
using UnityEngine;

public class GUIStage : GUIContainer
{  
    private static GUIStage _stage;
    
    private float _lastWidth;

    private float _lastHeight;

    private Rect _rect;

    private static float _deltaTime;

    private static float _time;
    
    /// <summary>
    /// Creating the stage creates the hit buffer, so objects can only queue themselves after the
    /// stage getter has run once.
    /// </summary>
    private GUIStage() : base("$Stage")
    {
        _deltaTime = 0f;
        _time = Time.time;

        _rect = new Rect(0, 0, Screen.width, Screen.height);

        GUIInteractiveObject._mouseHitBuffer = new XQueue<GUIInteractiveObject>();
    }

    public static GUIStage stage
    {
        get
        {
            if (_stage == null)
            {
                _stage = new GUIStage();
            }

            return _stage;
        }
        set 
        { 
            _stage = value;
        }
    }

    public static void Display()
    {
        if (Event.current.type == EventType.Layout)
        {
            // deltaTime is measured between Layout events, not between the other events.
            _deltaTime = Time.time - _time;
            _time = Time.time;
        }
        else
        {
            stage.CheckResize();
            stage.StartDisplay();
            stage.Draw();
            stage.EndDisplay();

            // Input runs after drawing and reads the buffer that StartDisplay cleared before the
            // draw.
            stage.ProcessInput();
        }
    }

    public float mouseX
    {
        get { return Input.mousePosition.x; }
    }

    public float mouseY
    {
        // Input.mousePosition has its origin at the bottom-left, while GUI uses the top-left; on a
        // 600-pixel screen an input y of 100 becomes 500.
        get { return Screen.height - Input.mousePosition.y; }
    }

    public Vector2 mousePosition
    {
        get { return new Vector2(mouseX, mouseY); }
    }

    /// X0-1
    public float relativeMouseX
    {
        get { return width <= 0 ? 0 : mouseX / width; }
    }

    /// Y0-1
    public float relativeMouseY
    {
        get { return height <= 0 ? 0 : mouseY / height; }
    }

    /// 0-1
    public Vector2 relativeMousePosition
    {
        get { return new Vector2(relativeMouseX, relativeMouseY); }
    }

    public override float width
    {
        // Never below 1, so the relative mouse values never divide by zero.
        get { return Screen.width <= 0 ? 1 : Screen.width; }
    }

    public override float height
    {
        get { return Screen.height <= 0 ? 1 : Screen.height; }
    }

    public override Rect rect
    {
        get
        {
            _rect.width = Screen.width;
            _rect.height = Screen.height;
            return _rect;
        }
    }

    public bool fullScreen
    {
        get { return Screen.fullScreen; }
        set
        {
            Screen.fullScreen = value;

            if (value)
            {
                // Dispatched only when entering full screen, right after the request is made.
                _stage.Dispatch(GUIStageEventType.FULL_SCREEN);
            }
        }
    }

    public float deltaTime
    {
        get { return _deltaTime; }
    }

    public int instanceCount
    {
        get { return GUIDisplayObject.instanceCount; }
    }

    protected override void Draw()
    {
        base.Draw();
    }
    
    private void StartDisplay()
    {
        GUIDisplayObject.displayState = GUIDisplayObject.GUIState.none;
        // Clearing _mouseUsed and the buffer on each pass lets a new pointer owner be chosen from
        // scratch.
        GUIInteractiveObject._mouseUsed = false;

        GUIInteractiveObject._mouseHitBuffer.Clear();

        GL.PushMatrix();
        GL.LoadIdentity();
    }
    
    private void EndDisplay()
    {
        GL.PopMatrix();
    }

    private void ProcessInput()
    {
        // The stage updates itself first; it never consumes the pointer, so every queued object
        // can still claim it.
        InputUpdate();

        int count = GUIInteractiveObject._mouseHitBuffer.Count;

        // input dispatch in reverse
        for (int i = count - 1; i >= 0; i--)
        {
            // The most recently queued object gets the first chance to claim the pointer.
            baseInputUpdate(GUIInteractiveObject._mouseHitBuffer[i]);
        }
    }

    private void CheckResize()
    {
        // _lastWidth and _lastHeight start at 0 while width and height are at least 1, so the
        // first call always dispatches RESIZE.
        bool diff = Mathf.Abs(width - _lastWidth) > 0 || Mathf.Abs(height - _lastHeight) > 0;
        if (diff)
        {
            _stage.Dispatch(GUIStageEventType.RESIZE);
        }

        _lastWidth = width;
        _lastHeight = height;
    }
    
    public void AddListener(GUIStageEventType p_type, GUIEventHandler p_callback)
    {
        AddListener((int)p_type, p_callback);
    }

    /// <summary>
    /// Event
    /// </summary> 
    public void Dispatch(GUIStageEventType p_event, params object[] p_args)
    {
        Dispatch((int)p_event, p_args);
    }
}
