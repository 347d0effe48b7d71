/*
 * Base node of a display tree drawn through Unity's immediate-mode GUI. Each node holds its own
 * position, pivot, size, scale, rotation, colour, mask and drag settings, and turns them into
 * matrices on every pass. In OnGUI a node first saves the static displayState, which every node
 * shares, and then multiplies its own values into it. It then sets GL.modelview, and GL.Viewport
 * when masked, fires START once, then UPDATE and DRAW, and finally restores the saved state.
 * Anything run inside Draw sees its ancestors' accumulated state. The screen matrix cached on that
 * pass drives mouse mapping and hit tests, and events bubble from a node up through its parents.
 */
using UnityEngine;

public class GUIDisplayObject : EventDispatcher<int, GUIEventHandler>
{
    #region private fields 成员变量
    private string _name;

    protected bool _hasStarted = false;

    protected GUIContainer _parent;

    /// <summary>
    /// Accumulated drawing state. matrix feeds GL.modelview. inputMatrix is the same chain built
    /// against the full stage, without mask viewport compensation, and is kept for screen and mouse
    /// mapping. viewPort is the current clip rect in GUI coordinates with a top-left origin.
    /// </summary>
    protected struct GUIState
    {
        public Matrix4x4 matrix;
        public Matrix4x4 inputMatrix;

        public Rect viewPort;

        public float alpha;
        public float rotation;
        public Color color;

        public bool mouseEnabled;
        public bool isMasked;

        public TextureWrapMode wrapMode;

        /// <summary>
        /// Neutral state: identity matrices, full opacity, white, no mask, and GUIStage.stage.rect
        /// as the viewport at the moment the getter runs.
        /// </summary>
        public static GUIState none
        {
            get {
            	GUIState tState = new GUIState();
            	tState.matrix = Matrix4x4.identity;
            	tState.inputMatrix = Matrix4x4.identity;
            	tState.viewPort = GUIStage.stage.rect;
            	tState.alpha = 1;
            	tState.rotation = 0;
            	tState.color = Color.white;
            	tState.mouseEnabled = true;
            	tState.isMasked = false;
            	tState.wrapMode = TextureWrapMode.Clamp;
                return tState;
            }
        }
    }
    /// <summary>
    /// Copy of the shared state taken by PushState before this node changes it. PopState restores
    /// from it, so nested passes behave like a stack with one saved frame per node on the call
    /// path.
    /// </summary>
    protected GUIState currentDisplayState;

    /// <summary>
    /// Set from GUIState.none when the class's statics are first initialized, so the starting
    /// viewport is the stage rect at that moment.
    /// </summary>
    protected static GUIState displayState = GUIState.none;

    // position
    private float _x;
    private float _y;

    /// <summary>
    /// Relative values captured when a fixed flag is switched on and reapplied by Transform on each
    /// pass.
    /// </summary>
    private float _fixedRelativeX;

    private float _fixedRelativeY;

    /// <summary>
    /// Pivot is stored as a fraction of width and height, not in pixels, so it keeps its proportion
    /// when the size changes.
    /// </summary>
    private float _pivotX;
    private float _pivotY;

    private float _scaleX;
    private float _scaleY;

    // extent
    private float _width;
    private float _height;

    private float _fixedRelativeWidth;
    private float _fixedRelativeHeight;

    /// <summary>
    /// Fraction of the remaining distance to the drag target that is covered per pass; 1 snaps
    /// straight to the mouse.
    /// </summary>
    private float _dragSmooth = 1;

    /// <summary>
    /// Offset from this node's position to the parent mouse position, taken when dragging starts.
    /// </summary>
    private float _dragAnchorX;
    private float _dragAnchorY;

    private bool _isDrag;

    private bool _fixedX;
    private bool _fixedY;
    private bool _fixedWidth;
    private bool _fixedHeight;

    private RectGuide _sliceGuide;

    // presentation
    private float _alpha;
    private Color _color;

    private bool _hasMask;
    private Rect _mask;

    private float _rotation;

    private GUIStyle _style;

    private bool _visible;

    /// <summary>
    /// Cached screen matrix written by Transform; it only holds real data once this node has gone
    /// through OnGUI.
    /// </summary>
    private Matrix4x4 _screenTransform;

    private Matrix4x4 _transform;

    private Texture2D _texture;

    private TextureWrapMode _wrapMode;

    #endregion

    #region GUIDisplayObject* 构造

    /// <summary>
    /// The default name is read before the chained constructor increments instanceCount. With a
    /// count of 0, the object is named "$GUIDisplayObject0" and the count becomes 1.
    /// </summary>
    public GUIDisplayObject() : this (defaultName)
    {
    }

    public GUIDisplayObject( string p_name )
    {
        // Counts every construction, named or not, so default-name numbers can skip values.
        instanceCount++;

        _name = p_name;

        _parent = null;

        _scaleX = _scaleY = 1;

        _visible = true;
        _alpha = 1.0f;

        _color = Color.white;

        _rotation = 0;

        _style = new GUIStyle();

        _hasMask = false;
        _mask = new Rect();

        _screenTransform = Matrix4x4.identity;

        _sliceGuide = RectGuide.zero;
        _wrapMode = TextureWrapMode.Clamp;
        _transform = Matrix4x4.identity;

        _hasStarted = false;
        _dragSmooth = 1f;
    }

    #endregion

    #region 私有静态方法

    public static int instanceCount = 0;

    protected static string defaultName { get { return "$GUIDisplayObject" + instanceCount.ToString(); } }

    #endregion

    #region 显示实体树

    public virtual  string name
    {
        get { return _name; }
        set { _name = value; }
    }

    // tree properties 属性
    public GUIContainer parent { get { return _parent; } }
    /// <summary>
    /// Write-only: makes this node the parent of the assigned node, stored on the child's side
    /// only. The cast throws InvalidCastException unless this object is a GUIContainer.
    /// </summary>
    protected GUIDisplayObject parentSet { set { value._parent = (GUIContainer)this; } }

    // 舞台
    public GUIStage stage { get { return GUIStage.stage; } }


    #endregion

    #region 相对坐标与Relative计算

    public virtual float x { get { return _x; } set { _x = value; } }
    public virtual float y { get { return _y; } set { _y = value; } }

    public virtual Vector2 position
    {
        get { return new Vector2(x, y); }
        set { x = value.x; y = value.y; }
    }

    /// <summary>
    /// The parent's pivot is added to x before dividing by the parent's width, or the stage width
    /// for a root. Example: parent width 200, pivot 50, x 50 gives (50 + 50) / 200 = 0.5, and
    /// setting 0.5 gives back 200 * 0.5 - 50 = 50.
    /// </summary>
    public virtual float relativeX
    {
        get { return (x + parentPivotX) / parentWidth; }
        set { x = parentWidth * value - parentPivotX; }
    }

    public virtual float relativeY
    {
        get { return (y + parentPivotY) / parentHeight; }
        set { y = parentHeight * value - parentPivotY; }
    }

    public virtual Vector2 relativePosition
    {
        get { return new Vector2(relativeX, relativeY); }
        set { relativeX = value.x; relativeY = value.y; }
    }



    public float screenX
    {
        get { return screenPosition.x; }
    }

    public float screenY
    {
        get { return screenPosition.y; }
    }

    /// <summary>
    /// This is the translation column of the cached screen matrix, which is where local (0,0)
    /// landed on the last pass. A node without a parent gets (0,0).
    /// </summary>
    public Vector2 screenPosition
    {
        get
        {
            Matrix4x4 tMatrix = screenTransform;
            return new Vector2(tMatrix.m03, tMatrix.m13);
        }
    }



    /// <summary>
    /// The setter divides by the current width and stores 0 when width is 0, so a pivot set before
    /// the size reads back as 0. Example: width 100, pivotX = 25 stores 0.25, and widening to 200
    /// then reads 50.
    /// </summary>
    public virtual float pivotX { get { return _pivotX * _width; } set { _pivotX = Mathf.Abs(_width) <= 0f ? 0 : value / _width; } }
    public virtual float pivotY { get { return _pivotY * _height; } set { _pivotY = Mathf.Abs(_height) <= 0f ? 0 : value / _height; } }


    public virtual Vector2 pivot
    {
        get { return new Vector2(pivotX, pivotY); }
        set { pivotX = value.x; pivotY = value.y; }
    }

    public virtual float relativePivotX
    {
        get { return pivotX / width; }
        set { pivotX = value * width; }
    }

    public virtual float relativePivotY
    {
        get { return pivotY / height; }
        set { pivotY = value * height; }
    }

    public virtual Vector2 relativePivot
    {
        get { return new Vector2(relativePivotX, relativePivotY); }
        set { relativePivotX = value.x; relativePivotY = value.y; }
    }



    /// <summary>
    /// A root node treats the parent pivot as 0.
    /// </summary>
    private float parentPivotX { get { return parent == null ? 0 : parent.pivotX; } }
    private float parentPivotY { get { return parent == null ? 0 : parent.pivotY; } }


    #endregion

    #region 缩放坐标

    public virtual float scaleX { get { return _scaleX; } set { _scaleX = value; } }
    public virtual float scaleY { get { return _scaleY; } set { _scaleY = value; } }

    public virtual Vector2 scale
    {
        get { return new Vector2(scaleX, scaleY); }
        set { scaleX = value.x; scaleY = value.y; }
    }

    #endregion

    #region 宽高和Relative参数

    public virtual float width { get { return _width; } set { _width = value; } }
    public virtual float height { get { return _height; } set { _height = value; } }

    public virtual Vector2 size
    {
        get { return new Vector2(width, height); }
        set { width = value.x; height = value.y; }
    }

    /// <summary>
    /// The rect always sits at the local origin; the setter takes only width and height and ignores
    /// x and y.
    /// </summary>
    public virtual Rect rect
    {
        get { return new Rect(0f, 0f, width, height); }
        set { width = value.width; height = value.height; }
    }

    /// <summary>
    /// Fraction of the parent's width, or the stage's width for a root. Example: 0.25 of a 400-wide
    /// parent sets width 100.
    /// </summary>
    public virtual float relativeWidth
    {
        get { return width / parentWidth; }
        set { width = parentWidth * value; }
    }

    public virtual float relativeHeight
    {
        get { return height / parentHeight; }
        set { height = parentHeight * value; }
    }



    private float parentWidth { get { return parent == null ? stage.width : parent.width; } }
    private float parentHeight { get { return parent == null ? stage.height : parent.height; } }

    #endregion

    #region 鼠标坐标
    
    /// <summary>
    /// Local mouse position divided by size; returns 0 when the size is zero or negative.
    /// </summary>
    public float relativeMouseX { get { return _width <= 0f ? 0 : mouseX / width; } }
    public float relativeMouseY { get { return _height <= 0f ? 0 : mouseY / height; } }

    public Vector2 relativeMousePosition
    {
        get { return new Vector2(relativeMouseX, relativeMouseY); }
    }



    /// <summary>
    /// Maps the stage mouse through the inverse of the cached screen matrix, so it reflects the
    /// last pass rather than current property values.
    /// </summary>
    public float mouseY { get { return ScreenToLocal(stage.mousePosition).y; } }

    public float mouseX { get { return ScreenToLocal(stage.mousePosition).x; } }

    public Vector2 mousePosition
    {
        get { return ScreenToLocal(stage.mousePosition); }
    }

    /// <summary>
    /// Read from Unity's input axes, not through this node's transform. The Raw variant skips
    /// Input's smoothing.
    /// </summary>
    public Vector2 mouseDelta
    {
        get { return new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));}
    }

    public Vector2 mouseDeltaRaw
    {
        get { return new Vector2(Input.GetAxisRaw("Mouse X"), Input.GetAxisRaw("Mouse Y"));}
    }

    /// <summary>
    /// Mouse in the parent's local space, or stage coordinates for a root. Dragging uses it because
    /// x and y live in parent space.
    /// </summary>
    protected float parentMouseX { get { return parent == null ? stage.mouseX : parent.mouseX; } }
    protected float parentMouseY { get { return parent == null ? stage.mouseY : parent.mouseY; } }

    #endregion

    #region 拖动移动坐标
    public virtual float dragSmooth { get { return _dragSmooth; } set { _dragSmooth = value; } }
    public virtual float dragAnchorX { get { return _dragAnchorX; } set { _dragAnchorX = value; } }
    public virtual float dragAnchorY { get { return _dragAnchorY; } set { _dragAnchorY = value; } }
    public virtual bool isDrag
    {
        get { return _isDrag; }
        // Switching dragging on records the offset between the grab point and the position, so the
        // node does not jump to put its origin under the cursor. Switching it off keeps the last
        // anchor.
        set { _isDrag = value; if( value ) { _dragAnchorX = parentMouseX - x; _dragAnchorY = parentMouseY - y; } }
    }

    #endregion

    #region 锁定继伸
    /// <summary>
    /// The assignment inside the condition stores the flag and, only when it is true, captures the
    /// current relative value. Transform then reapplies it on each pass so the node follows its
    /// parent's size. Switching it off leaves the value where it was.
    /// </summary>
    public virtual bool fixedX { get { return _fixedX; } set { if( _fixedX = value ) _fixedRelativeX = relativeX; } }
    public virtual bool fixedY { get { return _fixedY; } set { if( _fixedY = value ) _fixedRelativeY = relativeY; } }


    /// <summary>
    /// Write-only shortcut that sets both axes through their own setters, so each one captures its
    /// relative value.
    /// </summary>
    public virtual bool fixedPosition { set { fixedX = fixedY = value; } }

    public virtual bool fixedWidth { get { return _fixedWidth; } set { if( _fixedWidth = value ) _fixedRelativeWidth = relativeWidth; } }
    public virtual bool fixedHeight { get { return _fixedHeight; } set { if( _fixedHeight = value ) _fixedRelativeHeight = relativeHeight; } }

    public virtual bool fixedRect { set { fixedWidth = fixedHeight = value; } }

    #endregion

    #region 薄膜切片
    /// <summary>
    /// These four write only the guide; unlike the sliceGuide setter, they leave style.border as it
    /// was.
    /// </summary>
    public int sliceLeft { get { return _sliceGuide.left; } set { _sliceGuide.left = value; } }
    public int sliceRight { get { return _sliceGuide.right; } set { _sliceGuide.right = value; } }
    public int sliceTop { get { return _sliceGuide.top; } set { _sliceGuide.top = value; } }
    public int sliceBottom { get { return _sliceGuide.bottom; } set { _sliceGuide.bottom = value; } }

    /// <summary>
    /// Copies each edge into both style.border and the stored guide, so the two agree when the
    /// guide is set as a whole.
    /// </summary>
    public virtual RectGuide sliceGuide
    {
        get { return _sliceGuide; }
        set
        {
            int t = value.left;
            style.border.left = t;
            _sliceGuide.left = t;

            t = value.right;
            style.border.right = t;
            _sliceGuide.right = t;

            t = value.top;
            style.border.top = t;
            _sliceGuide.top = t;

            t = value.bottom;
            style.border.bottom = t;
            _sliceGuide.bottom= t;
        }
    }

    #endregion

    #region 透明度

    public virtual float alpha { get { return _alpha; } set { _alpha = value; } }

    #endregion

    #region 着色

    public virtual Color color { get { return _color; } set { _color = value; } }

    /// <summary>
    /// Write-only; assigning sets GUI.color directly, which affects whatever is drawn next.
    /// </summary>
    protected virtual Color currentColor { set { GUI.color = value; } }

    #endregion

    #region 遮罩

    /// <summary>
    /// Reads the shared state, so during this node's drawing it is true if this node or any
    /// ancestor on the current path has a mask.
    /// </summary>
    protected bool isMasked { get { return displayState.isMasked; } }

    public virtual bool hasMask { get { return _hasMask; } set { _hasMask = value; } }

    /// <summary>
    /// Mask size sizes the clip viewport in Transform, while the mask offset shifts content inside
    /// it through GetTransform.
    /// </summary>
    public virtual float maskWidth { get { return _mask.width; } set { _mask.width = value; } }
    public virtual float maskHeight { get { return _mask.height; } set { _mask.height = value; } }

    public virtual Vector2 maskSize
    {
        get { return new Vector2(maskWidth, maskHeight); }
        set { maskWidth = value.x; maskHeight = value.y; }
    }

    public virtual float maskOffsetX { get { return _mask.x; } set { _mask.x = value; } }
    public virtual float maskOffsetY { get { return _mask.y; } set { _mask.y = value; } }

    public virtual Vector2 maskOffset
    {
        get { return new Vector2(maskOffsetX, maskOffsetY); }
        set { maskOffsetX = value.x; maskOffsetY = value.y; }
    }

    #endregion

    #region 角度与方向

    public virtual float rotation { get { return _rotation; } set { _rotation = value; } }

    /// <summary>
    /// Unit vector at the rotation angle in degrees: (cos, sin). The setter normalizes the input
    /// and recovers the angle with acos, which alone covers only 0 to 180, so it uses 360 minus
    /// that angle when y is negative. Example: (0, -1) gives acos(0) = 90, which becomes 270.
    /// </summary>
    public Vector2 forward
    {
        get
        {
            float tRadian = _rotation * Mathf.Deg2Rad;
            return new Vector2(Mathf.Cos(tRadian), Mathf.Sin(tRadian));
        }
        set
        {
            Vector2 tNormalizeVector = value / value.magnitude;
            rotation = ((tNormalizeVector.y < 0 ? 360f * Mathf.Deg2Rad - Mathf.Acos(tNormalizeVector.x) : Mathf.Acos(tNormalizeVector.x)) * Mathf.Rad2Deg);
        }
    }

    public Vector2 backward
    {
        get { return -forward; }
        set { forward = -value; }
    }

    /// <summary>
    /// Forward turned a quarter turn: (-sin, cos). The setter turns the given vector back with (y,
    /// -x) and sets forward from that.
    /// </summary>
    public Vector2 up
    {
        get
        {
            float tRadian = _rotation * Mathf.Deg2Rad;
            return new Vector2(-Mathf.Sin(tRadian), Mathf.Cos(tRadian));
        }
        set { forward = new Vector2(value.y, -value.x); }
    }

    public Vector2 down
    {
        get { return -up; }
        set { up = -value; }
    }

    #endregion

    #region 边界

    /// <summary>
    /// Edges derive from x, width and pivot, and their setters move x while keeping size and pivot.
    /// Example: x 100, width 50, pivot fraction 0.5 gives left 75 and right 125.
    /// </summary>
    public virtual float left { get { return _x - pivotX; } set { _x = value + pivotX; } }

    public virtual float right { get { return _x + _width - _pivotX * _width; } set { _x = value + _pivotX * _width - _width; } }

    public virtual float top { get { return _y - pivotY; } set { _y = value + pivotY; } }

    public virtual float bottom { get { return _y + _height - _pivotY * _height; } set { _y = value - _height + _pivotY * _height; } }

    /// <summary>
    /// Uses the unscaled width and height, so scale, rotation and mask stretching are not
    /// reflected.
    /// </summary>
    public Rect screenRect
    {
        get
        {
            Vector2 tPosition = screenPosition;
            return new Rect(tPosition.x, tPosition.y, width, height);
        }
    }

    #endregion

    #region Style 贴图

    public virtual GUIStyle style
    {
        get { return _style; }
        set
        {
            // A null style is ignored and the old one is kept.
            if(value == null) return;
            
            _style = value;
        }
    }

    #endregion

    #region 是否可见

    public virtual bool visible { get { return _visible; } set { _visible = value; } }

    #endregion

    #region DisplayTree

    // 转换局部坐标
    public virtual Vector2 ScreenToLocal( Vector2 p_point ) { return screenTransform.inverse.MultiplyPoint(p_point); }
    public virtual Vector2 ScreenToLocal( float p_x, float p_y ) { return ScreenToLocal(new Vector2(p_x, p_y)); }

    /// <summary>
    /// Both directions use the cached screenTransform, so they lag until the node has been
    /// transformed on a pass.
    /// </summary>
    public virtual Vector2 LocalToScreen(Vector2 p_point) { return screenTransform.MultiplyPoint(p_point); }
    public virtual Vector2 LocalToScreen(float p_x, float p_y) { return LocalToScreen(new Vector2(p_x, p_y)); }

    // 屏幕坐标碰撞检测
    public virtual bool ScreenHitTest( float p_x, float p_y ) { return LocalHitTest( ScreenToLocal( p_x, p_y ) ); }
    public virtual bool ScreenHitTest( Vector2 p_point ) { return ScreenHitTest( p_point.x, p_point.y ); }

    // 局部坐标碰撞检测
    public virtual bool LocalHitTest( float p_x, float p_y ) { return p_x >= 0 && p_x <= width && p_y >= 0 && p_y <= height; }
    /// <summary>
    /// Bounds are inclusive, so a point exactly at width or height still counts as a hit.
    /// </summary>
    public virtual bool LocalHitTest( Vector2 p_point ) { return LocalHitTest( p_point.x, p_point.y ); }


    /// <summary>
    /// A root always reports identity; other nodes report the inputMatrix saved by their last
    /// Transform. The setter overwrites that cache until the next pass.
    /// </summary>
    public virtual Matrix4x4 screenTransform
    {
        get { return parent == null ? Matrix4x4.identity : _screenTransform; }
        set { _screenTransform = value; }
    }

    /// <summary>
    /// Rebuilds the chain on demand from each ancestor's stored transform. For masked nodes that
    /// transform includes viewport compensation, so this can differ from screenTransform.
    /// </summary>
    public Matrix4x4 screenTransformNow
    {
        get { return parent == null ? Matrix4x4.identity : parent.screenTransformNow * transform; }
    }

    /// <summary>
    /// Fills only the 2D part of the matrix. The upper-left 2x2 is rotation times scale times the
    /// viewport stretch. The translation is the rotated, scaled negative pivot plus the stretched
    /// position plus the viewport and mask offset. Example: stage and viewport both 800 wide at x
    /// 0, no mask, scale 1, rotation 0, pivot 10, x 100 gives m00 = 1 and m03 = -10 + 100 = 90.
    /// </summary>
    protected Matrix4x4 GetTransform( float p_pivot_x, float p_pivot_y, float p_x, float p_y, float p_scale_x, float p_scale_y, float p_rotation, Rect p_viewport )
    {
        Matrix4x4 tMatrix = Matrix4x4.identity;

        float l_viewport_x = p_viewport.x, t_viewport_y = p_viewport.y, l_viewport_w = p_viewport.width, t_viewport_h = p_viewport.height;
        float t_stage_w = stage.width, t_stage_h = stage.height;
        Matrix4x4 tRotationMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(p_rotation, Vector3.back), Vector3.one);

        // Offsets are cut to whole pixels to keep drawing on the pixel grid. _m00 and _m11 stretch
        // the stage to fill the viewport, e.g. stage 800 with viewport 400 gives 2. This mixes in
        // this node's own mask offset, only while it has a mask.
        float _m03 = (int)(-l_viewport_x + (_hasMask ? maskOffsetX : 0)), _m13 = (int)(-t_viewport_y + (_hasMask ? maskOffsetY : 0)), _m00 = t_stage_w / l_viewport_w, _m11 = t_stage_h / t_viewport_h, _m30 = (int)p_x, _m31 = (int)p_y;
        float scale_x = p_scale_x, scale_y = p_scale_y;
        float rtm_00 = tRotationMatrix.m00, rtm_01 = tRotationMatrix.m01, rtm_10 = tRotationMatrix.m10, rtm_11 = tRotationMatrix.m11;
        float pivot_x = (int)-p_pivot_x, pivot_y = (int)-p_pivot_y;

        float sx = _m00 * scale_x, sy = _m11 * scale_y;

        // 旋转和缩放  // 总偏移
        tMatrix.m00 = sx * rtm_00; tMatrix.m01 = sx * rtm_01;                           tMatrix.m03 = tMatrix.m00 * pivot_x + tMatrix.m01 * pivot_y + (_m00 * _m30 + _m03);
        tMatrix.m10 = sy * rtm_10; tMatrix.m11 = sy * rtm_11;                           tMatrix.m13 = tMatrix.m10 * pivot_x + tMatrix.m11 * pivot_y + (_m11 * _m31 + _m13);

        return tMatrix;
    }

    public virtual Matrix4x4 transform
    {
        get { return _transform; }
        set { _transform = value; }
    }

    /// <summary>
    /// The rect is stored in GUI coordinates before it is changed, and since Rect is a struct the
    /// stored copy keeps those values. The local copy is then flipped for GL.Viewport's bottom-left
    /// origin, clamped to non-negative and truncated. Example: stage height 600, y 100, height 200
    /// gives GL y 300.
    /// </summary>
    private void SetViewport(Rect p_viewport)
    {
        displayState.viewPort = p_viewport;
        
        p_viewport.y = (int)Mathf.Max( 0, stage.height - p_viewport.height - p_viewport.y );
        p_viewport.x = (int)Mathf.Max( 0, p_viewport.x );
        p_viewport.width = (int)Mathf.Max( 0, p_viewport.width );
        p_viewport.height = (int)Mathf.Max( 0, p_viewport.height );
        
        GL.Viewport( p_viewport );
    }

    /// <summary>
    /// Must run after PushState, because it overwrites the shared matrix, inputMatrix and viewport,
    /// which PopState restores from the saved copy.
    /// </summary>
    protected virtual void Transform()
    {
        if( _fixedX) relativeX = _fixedRelativeX;
        if( _fixedY) relativeY = _fixedRelativeY;
        if (_fixedWidth) relativeWidth = _fixedRelativeWidth;
        if (_fixedHeight) relativeHeight = _fixedRelativeHeight;

        if (_isDrag)
        {
            // Moves the given fraction of the way toward the parent mouse minus the anchor.
            // Example: anchor 10, mouse 110, x 50, smooth 0.5 gives target 100, dx 50, and x
            // becomes 75.
            float dx = parentMouseX - _dragAnchorX - x;
            float dy = parentMouseY - _dragAnchorY - y;
            x += dx * _dragSmooth;
            y += dy * _dragSmooth;
        }

        // 预先测试的Transform
        Matrix4x4 tPreTransform = GetTransform( _pivotX * _width, _pivotY * _height, _x, _y, _scaleX, _scaleY, _rotation, stage.rect );

        // Places the clip viewport at this node's accumulated screen position, sized to the mask.
        // It stays set for anything drawn inside this node until PopState resets it.
        if( _hasMask )
        {
            Matrix4x4 tTestMatrix = displayState.matrix * tPreTransform;
            Vector2 tTestPos = new Vector2(tTestMatrix.m03, tTestMatrix.m13);
            Rect tTestView = new Rect(tTestPos.x, tTestPos.y, _mask.width, _mask.height);
            SetViewport(tTestView);
        }

        // set transform and update transform state by current viewport
        _transform = _hasMask ? GetTransform(_pivotX * _width, _pivotY * _height, _x, _y, _scaleX, _scaleY, _rotation, displayState.viewPort) : tPreTransform;

        // This chain uses only pre-transforms, so screenTransform, mouse mapping and hit tests
        // stay in stage coordinates even inside masks.
        displayState.inputMatrix = displayState.inputMatrix * tPreTransform;

        displayState.matrix = displayState.matrix * _transform;
        _screenTransform = displayState.inputMatrix;

        GL.modelview = displayState.matrix;
    }



    public virtual Texture2D texture
    {
        get { return _texture; }
        set { _texture = value; }
    }
    public virtual TextureWrapMode wrapMode
    {
        get { return _wrapMode; }
        set { _wrapMode = value; }
    }

    #endregion

    #region Run Methods 渲染方法
    
    /// <summary>
    /// Called from OnGUI after the first Transform, so START listeners already see the computed
    /// matrix.
    /// </summary>
    protected virtual void Start() { Dispatch(GUIEventType.START); }

    protected virtual void Update() { Dispatch(GUIEventType.UPDATE); }



    protected virtual void Draw() { Dispatch(GUIEventType.DRAW); }

    /// <summary>
    /// Saves the whole shared state, then folds in this node's values. Alpha and colour multiply,
    /// so a parent alpha of 0.5 and an own alpha of 0.5 give 0.25. Rotation adds, and masking stays
    /// on once an ancestor has it.
    /// </summary>
    protected virtual void PushState()
    {
        currentDisplayState = displayState;

        displayState.alpha *= _alpha;
        displayState.color *= _color;
        displayState.rotation += _rotation;
        displayState.isMasked = displayState.isMasked || _hasMask;
        // Saves the texture's wrap mode so PopState can write it back when drawing is done, and
        // draws with this node's own.
        displayState.wrapMode = _texture == null ? TextureWrapMode.Clamp : _texture.wrapMode;
        if (_texture != null) _texture.wrapMode = _wrapMode;
        
        currentColor = new Color(displayState.color.r, displayState.color.g, displayState.color.b, displayState.alpha);
    }

    // 渲染画布状态回到上一节点状态
    protected virtual void PopState()
    {
        // The children have put back this node's state, which holds its texture's saved wrap mode.
        if (_texture != null)
        {
            _texture.wrapMode = displayState.wrapMode;
        }

        displayState = currentDisplayState;

        // Re-applies the parent's viewport to GL, undoing any mask viewport this node set.
        SetViewport(displayState.viewPort);
        
        // Puts back the parent's colour and alpha.
        GUI.color = new Color(displayState.color.r, displayState.color.g, displayState.color.b, displayState.alpha);
    }

    #endregion OnGUI

    /// <summary>
    /// Lets a subclass run another node's full pass, nested inside this node's pushed state.
    /// </summary>
    protected void baseOnGUI(GUIDisplayObject p_gui) { p_gui.OnGUI(); }

    /// <summary>
    /// Skips the node and all its events when it is invisible, when its own alpha is 0 or less, or
    /// when the accumulated alpha is negative. Update runs only when the stage reports elapsed
    /// time, while Draw runs on every pass.
    /// </summary>
    protected void OnGUI()
    {
        if (!_visible) return;
        if(_alpha <= 0) return;
        if (displayState.alpha < 0) return;

        PushState();
        Transform();
        if( !_hasStarted ) { Start(); _hasStarted = true; }
        if ( stage.deltaTime > 0 ) Update();
        Draw();
        PopState();
    }
    #region 定制GUI事件传播 custom event dispatcher
    
    public void AddListener( GUIEventType p_type, GUIEventHandler p_callback ) { AddListener( (int)p_type, p_callback ); }

    public void Dispatch( GUIEventType p_event, params object[] p_args ) { Dispatch( (int)p_event, p_args ); }

    /// <summary>
    /// The event's target stays this node while it bubbles, and only currentTarget changes.
    /// </summary>
    public override void Dispatch(int p_type,  params object[] p_args)
    {
        GUIBaseEvent e = new GUIBaseEvent(p_type, p_args);
        e.target = this;
        DispatchGUIBaseEvent(e);
    }

    /// <summary>
    /// Runs this node's listeners, then hands the same event to the parent. Bubbling stops at a
    /// root, just below the stage, or once a listener sets stopPropagation.
    /// </summary>
    protected void DispatchGUIBaseEvent(GUIBaseEvent p_event)
    {
        p_event.currentTarget = this;
        base.Dispatch(p_event);

        if (parent == null) return;
        if (parent == stage) return;
        if (p_event.stopPropagation) return;

        parent.DispatchGUIBaseEvent(p_event);
    }

    #endregion
}
