/*
 * Plays frames from a sprite-sheet texture. LoadMovie stores the sheet as _clip and gives the
 * sprite a new cell-sized texture; every frame change copies that cell's pixels into it through
 * UpdateRect. Update advances the frame forward or backward at the configured rate while in the
 * PLAY or REVERSE state. Frame numbers are absolute cell indices in the sheet, counted left to
 * right from the top row, and are clamped to the range startFrame..startFrame+totalFrames-1.
 */
using UnityEngine;

public class GUIMovieClip : GUISprite
{
    private enum ClipState
    {
        PLAY,
        REVERSE,
        STOP
    }

    /// <summary>
    /// Seconds per frame; fps is its reciprocal.
    /// </summary>
    private float _spf;

    private ClipState _state;

    private bool _loop;

    private int _totalFrames;
    
    private Texture2D _clip;

    private int _startFrame;

    private int _frame;

    private int _cellWidth;

    private int _cellHeight;

    /// <summary>
    /// Seconds accumulated toward the next frame step.
    /// </summary>
    private float _elapsed;

    public GUIMovieClip() : this(defaultName, null, 1, 0, 1, 1, 1)
    {
    }

    public GUIMovieClip(Texture2D p_texture) : this(defaultName, p_texture, 1f, 0, 1, 1, 1)
    {
    }

    public GUIMovieClip(string p_name) : this(p_name, null, 1, 0, 1, 1, 1)
    {
    }

    /// <summary>
    /// The base is built with no texture, and LoadMovie then installs the cell-sized display
    /// texture.
    /// </summary>
    public GUIMovieClip(string p_name, Texture2D p_movie, float p_frame_rate, int p_start_frame, int p_total_frames, int p_cell_width, int p_cell_height)
        : base(p_name, null)
    {
        _elapsed = 0f;
        _loop = false;
        _state = ClipState.STOP;

        LoadMovie(p_movie, p_frame_rate, p_start_frame, p_total_frames, p_cell_width, p_cell_height);
    }

    protected static string defaultName
    {
        get { return "$GUIMovieClip" + GUIDisplayObject.instanceCount; }
    }

    public virtual float fps
    {
        get { return 1 / _spf; }
        // A rate of 0 or less falls back to 1 frame per second; a rate of 24 gives an _spf of
        // about 0.0417.
        set { _spf = (value <= 0) ? 1 : 1 / value; }
    }

    public virtual bool loop
    {
        get { return _loop; } 
        set { _loop = value; }
    }

    public virtual int totalFrames
    {
        get { return _totalFrames; }
        set { _totalFrames = value; }
    }

    public override Texture2D texture
    {
        get
        {
            return _clip;
        }
        set
        {
            // _clip holds the whole sheet, while base.texture is the single-cell texture that is
            // actually drawn.
            _clip = value;

            if (_clip != null)
            {
                UpdateRect();
            }
        }
    }

    public virtual int startFrame
    {
        get { return _startFrame; }
        set 
        { 
            _startFrame = value;
            
            // Runs the frame setter again so the current frame is clamped to the new range.
            frame = frame;
        }
    }

    public virtual int frame
    {
        get { return _frame; }
        set 
        {   
            // Example: with start 4 and total 3 the allowed range is 4 to 6, so 2 becomes 4 and 9
            // becomes 6.
            _frame = (value < _startFrame) ? _startFrame :
                     (value > _startFrame + _totalFrames - 1) ? _startFrame + _totalFrames - 1 : value;

            UpdateRect();
        }
    }

    public virtual int cellWidth
    {
        get { return _cellWidth; }
    }

    public virtual int cellHeight
    {
        get { return _cellHeight; }
    }

    public virtual Vector2 cellSize
    {
        get { return new Vector2(cellWidth, cellHeight); }
    }

    public void Play(int p_frame)
    {
        frame = p_frame;

        _state = ClipState.PLAY;
    }

    public void Play()
    {
        _state = ClipState.PLAY;
    }

    public void PlayReverse(int p_frame)
    {
        frame = p_frame;

        _state = ClipState.REVERSE;
    }

    public void PlayReverse()
    {
        _state = ClipState.REVERSE;
    }

    public void Stop()
    {
        _state = ClipState.STOP;
    }

    public void Reset()
    {
        Stop();

        frame = _startFrame;
    }

    /// <summary>
    /// Order matters: the cell size and range must be set before the frame is used, and the sheet
    /// is assigned last so that its setter copies the first cell into the new texture.
    /// </summary>
    public void LoadMovie(Texture2D p_movie, float p_fps, int p_start_frame, int p_total_frames, int p_cell_width, int p_cell_height)
    {
        _cellWidth = p_cell_width;
        _cellHeight = p_cell_height;

        _startFrame = p_start_frame;
        _totalFrames = p_total_frames;

        fps = p_fps;
        
        // Through GUISprite's texture setter, this also sizes the sprite to one cell.
        base.texture = new Texture2D(_cellWidth, _cellHeight);
        
        _frame = _startFrame;
        
        texture = p_movie;
    }

    /// <summary>
    /// Texture2D.GetPixels reads from the bottom-left, while frames count from the top row, hence
    /// the row flip. Example: a 256x128 sheet of 64x64 cells has 4 columns and 2 rows; frame 5
    /// gives dx 1 and dy 0, the second cell of the bottom row. GetPixels needs _clip to be
    /// readable.
    /// </summary>
    private void UpdateRect()
    {
        if (_clip == null) return;

        int columns = _clip.width / _cellWidth;
        int rows = _clip.height / _cellHeight;
        int dx = frame % columns;
        int dy = rows - 1 - frame / columns;

        base.texture.SetPixels(_clip.GetPixels(dx * _cellWidth, dy * _cellHeight, _cellWidth, _cellHeight));
        base.texture.Apply();
    }

    protected override void Update()
    {
        base.Update();

        if (_clip == null)
            return;

        switch (_state)
        {
            case ClipState.PLAY:
                // Steps at most one frame per Update; any leftover time beyond _spf is dropped
                // when _elapsed resets.
                if (_elapsed >= _spf)
                {
                    // Without loop, the clip stays on its last frame but keeps the PLAY state.
                    if (frame + 1 > _startFrame + _totalFrames - 1)
                    {
                        if (_loop)
                        {
                            frame = _startFrame;
                        }
                    }
                    else
                    {
                        frame++;
                    }

                    _elapsed = 0f;
                }

                _elapsed += Time.deltaTime;
                break;
            case ClipState.REVERSE:
                if (_elapsed >= _spf)
                {
                    // Reverse mirrors play: going below startFrame wraps to the last frame only
                    // when looping.
                    if (frame - 1 < _startFrame)
                    {
                        if (_loop)
                        {
                            frame = _startFrame + _totalFrames - 1;
                        }
                    }
                    else
                    {
                        frame--;
                    }

                    _elapsed = 0f;
                }

                _elapsed += Time.deltaTime;
                break;
            case ClipState.STOP:
                break;
        }
    }

    protected override void Draw()
    {
        base.Draw();
    }
}
