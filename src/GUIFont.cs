using UnityEngine;


// A class to store all fonts for a GUI font family, like Oswald or whatever
// Array values are indexed against Unity GUI font sizes offset by min, so index 0 is size min of GUI font
[System.Serializable]
public class GUIFont
{
	public string name;
	public Font[] font;
	public int min;
    /// <summary>
    /// One past the largest stored size: min 10 with 4 fonts gives max 14, top font size 13.
    /// </summary>
    public int max { get { return min + font.Length; } }
    public Font this[int size]
    {
        get {
			// Out-of-range sizes fall back to the nearest end font.
			int s = Mathf.Clamp (size - min, 0, font.Length - 1);
            return font[s];
        }
        
    }
}
