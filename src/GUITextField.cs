/*
 * Shows or edits a string through Unity's immediate-mode controls, chosen by its type: label,
 * read-only area, editable area or password field. The text setter keeps the previous value in
 * _lastText, and Draw compares the two after the control runs to raise erase, change and enter
 * events. Text measurement borrows the shared GUIContent and then restores it. UpdateAutoSize
 * resizes the field from those measurements whenever the text, font, size or wrapping changes.
 * PushState and PopState swap the skin's global cursor and selection settings in and out around
 * each field.
 */
using UnityEngine;

public class GUITextField : GUIInteractiveObject
{
    private int _maxLength;

    private string _lastText;

    private string _text;

    /// textfield
    private TextFieldType _type;

    /// <summary>
    /// WIDTH by default, so the width follows the text unless autoSize is changed.
    /// </summary>
    private TextFieldAutoSize _autoSize;

    private char _passwordChar;

    private RectGuide _margin;

    /// <summary>
    /// Snapshot of GUI.skin.settings, taken in PushState and restored in PopState.
    /// </summary>
    protected struct TextFieldState
    {
        public Color cursorColor;
        public Color selectionColor;
        public float cursorFlashSpeed;
    }

    private TextFieldState currentTextFieldState;
    
    private float _cursorFlashSpeed;

    private Color _cursorColor;

    private Color _selectionColor;

    private GUIContent _content;

    public GUITextField() : this(defaultName, string.Empty) 
    {
    }

    public GUITextField(string p_name, string p_text) : base(p_name)
    {
        _content = new GUIContent();

        _type = TextFieldType.DYNAMIC;
        _autoSize = TextFieldAutoSize.WIDTH;
        _passwordChar = '*';

        style.normal.textColor = Color.black;

        _selectionColor = Color.black;
        _cursorFlashSpeed = -1;
        _cursorColor = Color.white;
        style.clipping = TextClipping.Clip;

        // The text setter copies the old null _text into _lastText, so _lastText is set again
        // here; the two start equal and the first Draw raises no change event.
        _lastText = text = p_text;
        // With WIDTH auto-size, the width setter re-measures through UpdateAutoSize anyway.
        width = textWidth;
        height = textHeight;
        // Turns word wrap on, so the text wraps within the width.
        singleLine = false;        
    }

    protected static string defaultName
    {
        get { return "$TextField" + GUIDisplayObject.instanceCount; }
    }

    public virtual int maxLength
    {
        set
        {
            _maxLength = value; UpdateAutoSize();
        }
        get { return _maxLength; }
    }

    public virtual string lastText
    {
        get { return _lastText; }
    }

    public virtual string text
    {
        set 
        {
            // Keeps the previous value in _lastText for Draw to compare.
            _lastText = _text ;
            // Every assignment, even of the same string, overwrites _lastText, and auto-sizing
            // runs each time.
            _text = _content.text = value; UpdateAutoSize(); 
        }
        get { return _text; }
    }

    public virtual char lastChar
    {
        // Returns '\0' for an empty string.
        get { return text.Length > 0 ? text[text.Length - 1] : '\0'; }
    }

    public virtual bool singleLine
    {
        set 
        {
            style.wordWrap = !value; UpdateAutoSize(); 
        }
        get { return !style.wordWrap; }
    }

    public virtual TextFieldType type
    {
        set { _type = value; }
        get { return _type; }
    }

    public virtual TextFieldAutoSize autoSize
    {
        set { _autoSize = value; UpdateAutoSize(); }
        get { return _autoSize; }
    }

    public virtual char passwordChar
    {
        set { _passwordChar = value; }
        get { return _passwordChar; }
    }

    public virtual TextFieldAligment aligment
    {
        // The cast relies on TextFieldAligment sharing TextAnchor's underlying values.
        set { style.alignment = (TextAnchor)value; }
        get { return (TextFieldAligment)style.alignment; }
    }

    public virtual Font font
    {
        set { style.font = value; UpdateAutoSize(); }
        get { return style.font; }
    }

    public int marginLeft
    {
        set 
        { 
            // Padding and _margin are kept equal here, and the margin setter below writes both in
            // the same way.
            _margin.left = style.padding.left = value; 
        }
        get { return _margin.left; }
    }

    public int marginRight
    {
        set 
        { 
            _margin.right = style.padding.right = value; 
        }
        get { return _margin.right; }
    }

    public int marginTop
    {
        set 
        { 
            _margin.top = style.padding.top = value; 
        }
        get { return _margin.top; }
    }

    public int marginBottom
    {
        set 
        { 
            _margin.bottom = style.padding.bottom = value; 
        }
        get { return _margin.bottom; }
    }

    public virtual RectGuide margin
    {
        set 
        {
            int l = value.left;
            style.padding.left = l;
            _margin.left = l;

            int r = value.right;
            style.padding.right = r;
            _margin.right = r;

            int t = value.top;
            style.padding.top = t;
            _margin.top = t;

            int b = value.bottom;
            style.padding.bottom = b;
            _margin.bottom = b;
        }
        get { return _margin; }
    }

    public virtual float cursorFlashSpeed
    {
        set { _cursorFlashSpeed = value; }
        get { return _cursorFlashSpeed; }
    }

    public virtual Color cursorColor
    {
        set 
        {
            _cursorColor = value;
            // The object's alpha at the time of setting replaces the given alpha; later alpha
            // changes do not update it.
            _cursorColor.a = alpha; 
        }
        get { return _cursorColor; }
    }

    public virtual Color selectionColor
    {
        set 
        {
            _selectionColor = value;
            _selectionColor.a = alpha; 
        }
        get { return _selectionColor; }
    }

    public override Texture2D texture
    {
        get { return style.normal.background; }
        set { style.normal.background = value; }
    }

    public override float height
    {
        // Setting a size re-runs auto-size, which can overwrite the value just set in the
        // dimension it manages; with WIDTH, for example, a set width is replaced by the text
        // width.
        set { base.height = value; UpdateAutoSize(); }
        get { return base.height; }
    }

    public override float width
    {
        set { base.width = value; UpdateAutoSize(); }
        get { return base.width; }
    }

    /// <summary>
    /// Returns the widest line, taking the larger of each line's minimum and maximum width;
    /// "ab\nabcd" measures "ab" and "abcd" separately and keeps the wider. Empty text gives 0.
    /// </summary>
    public float textWidth
    {
        get
        {
            if (style == null) return 0;

            float min, max; 
            float maxWidth = 0;

            if (_content == null) return 0;
            if (style == null) return 0;
            if (text == string.Empty) return 0;

            string keepText = text;
            // Measures each line and keeps the widest. _content.text is borrowed for the
            // measurement and then restored.
            string[] lines = keepText.Split('\n');
            
            int numLines = lines.Length;

            for (int i = 0; i < numLines; i++) 
            {
                _content.text = lines[i];
                style.CalcMinMaxWidth(_content, out min, out max);
                maxWidth = Mathf.Max(maxWidth, Mathf.Max(min, max));
            }

            // Also rewrites _text directly, so the setter and _lastText are bypassed.
            _text = _content.text = keepText;

            return maxWidth;
        }
    }

    public float textHeight
    {
        get 
        {
            float totalHeight = 0;

            if (style == null) return 0;
            if (_content == null) return 0;

            string keepText = text;
            string[] lines = keepText.Split('\n');

            int numLines = lines.Length;
            
            for (int i = 0; i < numLines; i++) 
            {
                _content.text = lines[i];
                // Each line is measured at the current width, so wrapped lines add their wrapped
                // height; the sum is raised to at least one lineHeight.
                totalHeight += style.CalcHeight(_content, width);
            }

            _text = _content.text = keepText;
            return Mathf.Max(lineHeight, totalHeight);
        }
    }

    public virtual float lineHeight
    {
        get 
        {
            if (style == null) return 0;
            // Returns 0 until _hasStarted is true.
            return _hasStarted ? style.lineHeight : 0;
        }
    }

    /// <summary>
    /// Writes base.width and base.height directly so that the overridden setters, which call this
    /// method, are not re-entered.
    /// </summary>
    private void UpdateAutoSize()
    {
        switch (_autoSize)
        {
            case TextFieldAutoSize.NONE:
                break;
            case TextFieldAutoSize.WIDTH:
                base.width = textWidth;
                break;
            case TextFieldAutoSize.HEIGHT:
                base.height = textHeight;
                break;
            case TextFieldAutoSize.ALL:
                // Width is set first, because textHeight measures at the current width.
                base.width = textWidth;
                base.height = textHeight;
                break;
        }
    }

    /// color
    protected override Color currentColor
    {
        set { style.normal.textColor = value; }
    }

    protected override void Draw()
    {
        Rect tempRect = rect;
        // The GL modelview translation divided by its scale gives the position; a scale of 2 with
        // a translation of 100 puts x at 50. The identity matrix loaded next keeps the GUI
        // controls from being transformed a second time.
        tempRect.x = GL.modelview.m03 / GL.modelview.m00;
        tempRect.y = GL.modelview.m13 / GL.modelview.m11;
        
        GL.PushMatrix();
        GL.LoadIdentity();

        // Read before the control runs, since a control that takes a key marks the event used.
        EventType eventType = Event.current.type;
        switch (_type)
        {
            case TextFieldType.DYNAMIC:
                // DYNAMIC and SELECTABLE discard the control's result, so only INPUT and PASSWORD
                // change the text here.
                GUI.Label(tempRect, text, style);
                break;
            case TextFieldType.SELECTABLE:
                GUI.TextArea(tempRect, text, _maxLength, style);
                break;
            case TextFieldType.INPUT:
                // Assigning through the setter stores the pre-edit string in _lastText for the
                // comparison below.
                text = GUI.TextArea(tempRect, text, _maxLength, style);
                break;
            case TextFieldType.PASSWORD:
                text = GUI.PasswordField (tempRect, text, _passwordChar, _maxLength, style);
                break;
        }

        if (_lastText != text)
        {
            // A shorter result counts as an erase, which is raised before the change event.
            if (text.Length < _lastText.Length)
            {
                Dispatch(GUITextEventType.TEXT_FIELD_ERASE);
            }

            Dispatch(GUITextEventType.TEXT_FIELD_CHANGE);

            // When the text is now empty, the matrix is popped before returning so GL pushes and
            // pops stay paired; the enter check is skipped.
            if (text.Length <= 0)
            {
                _lastText = text;
                GL.PopMatrix();
                return;
            }

            // Enter is reported only for single-line fields, and only when the same key event also
            // changed the text.
            if (eventType == EventType.KeyDown && Event.current.keyCode == KeyCode.Return && singleLine)
            {
                Dispatch(GUITextEventType.TEXT_FIELD_ENTER_PRESS);
            }

            _lastText = text;
        }

        GL.PopMatrix();

        base.Draw();
    }

    protected override void PushState()
    {
        base.PushState ();

        // GUI.skin settings are global, so the previous values are saved and the field's own
        // values are in force only between PushState and PopState.
        currentTextFieldState.cursorColor = GUI.skin.settings.cursorColor;
        currentTextFieldState.cursorFlashSpeed = GUI.skin.settings.cursorFlashSpeed;
        currentTextFieldState.selectionColor = GUI.skin.settings.selectionColor;
        
        GUI.skin.settings.cursorColor = _cursorColor;
        GUI.skin.settings.cursorFlashSpeed = _cursorFlashSpeed;
        GUI.skin.settings.selectionColor = _selectionColor;

        // if the element is masked then adjust for viewport
        if (displayState.isMasked)
        {
            GL.PushMatrix();
            // Maps pixel coordinates with the origin at the top-left of a viewport-sized area.
            // PopState pops only when isMasked is still true, so the flag must not change between
            // the two calls.
            GL.LoadPixelMatrix(0, 0 + displayState.viewPort.width, displayState.viewPort.height, 0);
        }
    }

    protected override void PopState()
    {
        base.PopState();

        GUI.skin.settings.cursorColor = currentTextFieldState.cursorColor;
        GUI.skin.settings.cursorFlashSpeed = currentTextFieldState.cursorFlashSpeed;
        GUI.skin.settings.selectionColor = currentTextFieldState.selectionColor;

        // if the element is masked then adjust for viewport
        if (displayState.isMasked)
        {
            GL.PopMatrix();
        }
    }
    
    public void AddListener(GUITextEventType p_text_event, GUIEventHandler p_callback)
    {
        AddListener((int)p_text_event, p_callback);
    }

    public void Dispatch(GUITextEventType p_text_event, params object[] p_args)
    {
        Dispatch((int)p_text_event, p_args);
    }
}
