/*
 * Scene component holding named fonts. The static accessor finds the GameObject that Start names
 * "_GUIFontLibrary" and caches its component. The indexer returns the first font with a matching
 * name, or null.
 */
using System;
using UnityEngine;

[Serializable]
public class GUIFontLibrary : MonoBehaviour
{
    public GUIFont[] fontList;

    private static GUIFontLibrary _font;

    public static GUIFontLibrary font
    {
        get
        {
            if( _font == null ) _font = GameObject.Find("_GUIFontLibrary").GetComponent(typeof(GUIFontLibrary)) as GUIFontLibrary;
            return _font;
        }
    }

    public GUIFont this[string name]
    {
        get
        {
            for (var I = 0; I < fontList.Length; I++ )
                if (fontList[I].name == name) return fontList[I];
            return null;
        }
    }

    void Start()
    {
        name = "_GUIFontLibrary";
    }
}
