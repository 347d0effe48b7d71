/*
 * Displays a texture as the background of its GUIStyle and keeps its width and height equal to
 * that texture's size, or 1x1 when there is none, while still acting as a container through its
 * base class.
 */
using UnityEngine;

public class GUISprite : GUIContainer
{
    public GUIGraphics graphics;

    public GUISprite() : this(defaultName, null)
    {
    }

    public GUISprite(Texture2D p_texture) : this(defaultName, p_texture)
    {
    }

    public GUISprite(string p_name) : this(p_name, null)
    {
    }

    public GUISprite(string p_name, Texture2D p_texture) : base(p_name)
    {
        style.normal.background = p_texture;
        base.width = (p_texture == null) ? 1 : p_texture.width;
        base.height = (p_texture == null) ? 1 :p_texture.height;

        graphics = new GUIGraphics();
    }

    protected static string defaultName
    {
        get { return "$GUISprite" + GUIDisplayObject.instanceCount; }
    }
    
    public override Texture2D texture
    {
        get { return style.normal.background; }
        set 
        {
            style.normal.background = value;
            width = (value == null) ? 1 : value.width;
            height = (value == null) ? 1 : value.height;
        }
    }

    protected override void Draw()
    {
        // GUIStyle.Draw paints only during Repaint, so other GUI events skip the painting but
        // still reach base.Draw.
        if (Event.current.type == EventType.Repaint)
        {
            style.Draw(rect, false, true, true, false);
        }

        base.Draw();
    }
}
