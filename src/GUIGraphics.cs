/*
 * Draws lines by stretching a 1x1 white texture into a rotated rectangle through GUI.matrix.
 */
using UnityEngine;

public class GUIGraphics
{
    public Texture2D _dot;

    public GUIGraphics()
    {
        _dot = new Texture2D( 1, 1, TextureFormat.RGB24, false );
        _dot.SetPixel( 0, 0, Color.white );
        _dot.Apply();
    }

    /// <summary>
    /// Returns early for zero length, otherwise saves GUI.matrix and the colours and restores them
    /// after drawing. The rectangle starts at p_p0 with the line's length and thickness. It is
    /// shifted half the thickness so it is centred on the line, rotated around its start, and moved
    /// back, with the current matrix's third row subtracted.
    /// </summary>
    public void DrawLine( Vector2 p_p0, Vector2 p_p1, float p_thickness, Color p_color, float p_alpha )
    {
        Vector2 d = p_p1 - p_p0;
        if( d.magnitude <= 0 ) return;

        Matrix4x4 mtx = GUI.matrix;
        Color bcol = GUI.backgroundColor;
        Color ccol = GUI.contentColor;
        Color col = GUI.color;

        d = d / d.magnitude;
        // Degrees from acos, mirrored when y is positive. Example: direction (0, 1) gives 360 - 90
        // = 270.
        float r = (d.y > 0 ? 360f * Mathf.Deg2Rad - Mathf.Acos( d.x ) : Mathf.Acos( d.x )) * Mathf.Rad2Deg;
        var length = Vector2.Distance( p_p0, p_p1 );

        Matrix4x4 m;
        Vector3 p = GUI.matrix.GetRow(2);
        Quaternion q = Quaternion.AngleAxis(r, Vector3.back);
        m = Matrix4x4.identity;
        m *= Matrix4x4.TRS( new Vector3( p_p0.x - p.x, p_p0.y - p.y ), Quaternion.identity, Vector3.one );
        m *= Matrix4x4.TRS( Vector3.zero, q, Vector3.one );
        m *= Matrix4x4.TRS( new Vector3( 0, -p_thickness * 0.5f ), Quaternion.identity, Vector3.one );
        m *= Matrix4x4.TRS( new Vector3( -p_p0.x, -p_p0.y ), Quaternion.identity, Vector3.one );

        GUI.matrix = GUI.matrix * m;
        p_color.a = p_alpha;
        GUI.color = p_color;
        GUI.DrawTexture( new Rect( p_p0.x, p_p0.y, length, p_thickness ), _dot, ScaleMode.StretchToFill, true );

        GUI.backgroundColor = bcol;
        GUI.contentColor = ccol;
        GUI.color = col;
        GUI.matrix = mtx;
    }
}
