// Part of the plain stand-in for the Unity 3.x engine: WWW. The stand-in has no network: a request is done at once
// and brings nothing (a blank texture named after the url's last path part).
using System;

namespace UnityEngine
{
	public sealed class WWW
	{
		readonly string m_url;

		public WWW(string p_url) { m_url = p_url ?? ""; }

		public bool isDone { get { return true; } }

		/// <summary>A new texture on each read, as Unity: blank, 8x8 (Unity's size for data that isn't an image).</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8);
				t.name = LastPart(m_url);
				return t;
			}
		}

		static string LastPart(string p_url)
		{
			string path = p_url;
			int cut = path.IndexOfAny(new[] { '?', '#' });
			if (cut >= 0) path = path.Substring(0, cut);
			path = path.TrimEnd('/');
			return path.Substring(path.LastIndexOf('/') + 1);
		}

		public static string UnEscapeURL(string p_s) { return p_s == null ? null : Uri.UnescapeDataString(p_s.Replace('+', ' ')); }
	}
}
