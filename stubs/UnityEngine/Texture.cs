// Part of the plain stand-in for the Unity 3.x engine: textures (pixels kept in a Color[]), materials and fonts; nothing reaches a GPU.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12 }

	public class Texture : Object
	{
		internal int m_width, m_height;
		// Where the pixels came from when they are a block copied from another texture, e.g. "points[62,0]".
		internal string m_source;

		public Texture() { name = ""; }

		public virtual int width { get { return m_width; } }
		public virtual int height { get { return m_height; } }
		public TextureWrapMode wrapMode { get; set; }

		/// <summary>What the draw list calls it: its name, else the texture block its pixels were copied from, else its size.</summary>
		internal string Label()
		{
			if (!string.IsNullOrEmpty(name)) return name;
			return m_source ?? "(unnamed " + m_width + "x" + m_height + ")";
		}
	}

	/// <summary>Pixels are rows from the bottom up, as Unity's GetPixels gives them; a new texture is clear.</summary>
	public class Texture2D : Texture
	{
		static readonly ConditionalWeakTable<Color[], string> s_blockSources = new ConditionalWeakTable<Color[], string>();
		readonly Color[] m_pixels;
		readonly TextureFormat m_format;

		public Texture2D(int p_width, int p_height) : this(p_width, p_height, TextureFormat.ARGB32, true) { }
		public Texture2D(int p_width, int p_height, TextureFormat p_format, bool p_mipmap)
		{
			if (p_width < 0 || p_height < 0) throw new ArgumentException("Texture2D: width and height must not be negative");
			m_width = p_width;
			m_height = p_height;
			m_format = p_format;
			m_pixels = new Color[p_width * p_height];
		}

		public void SetPixel(int p_x, int p_y, Color p_color)
		{
			if (p_x < 0 || p_y < 0 || p_x >= m_width || p_y >= m_height) return;
			m_pixels[p_y * m_width + p_x] = p_color;
			m_source = null;
		}

		public Color[] GetPixels(int p_x, int p_y, int p_blockWidth, int p_blockHeight)
		{
			if (p_x < 0 || p_y < 0 || p_blockWidth < 0 || p_blockHeight < 0 || p_x + p_blockWidth > m_width || p_y + p_blockHeight > m_height)
				throw new ArgumentException("Texture rectangle is out of bounds (" + p_x + "," + p_y + " " + p_blockWidth + "x" + p_blockHeight + " in " + Label() + " " + m_width + "x" + m_height + ")");
			Color[] block = new Color[p_blockWidth * p_blockHeight];
			for (int y = 0; y < p_blockHeight; y++)
				Array.Copy(m_pixels, (p_y + y) * m_width + p_x, block, y * p_blockWidth, p_blockWidth);
			s_blockSources.AddOrUpdate(block, Label() + "[" + p_x + "," + p_y + "]");
			return block;
		}

		public void SetPixels(Color[] p_colors)
		{
			if (p_colors == null) throw new ArgumentNullException("colors");
			if (p_colors.Length != m_pixels.Length) throw new ArgumentException("SetPixels: array size " + p_colors.Length + " is not " + m_width + "x" + m_height);
			Array.Copy(p_colors, m_pixels, m_pixels.Length);
			string source;
			m_source = s_blockSources.TryGetValue(p_colors, out source) ? source : null;
		}

		/// <summary>Uploads to the graphics card in Unity; the stand-in has none, so the pixels already are the texture.</summary>
		public void Apply() { }
	}

	/// <summary>A material built from shader source keeps the source; color is its _Color (white by default).</summary>
	public class Material : Object
	{
		internal readonly string m_shaderSource;

		public Material(string p_contents) { name = ""; m_shaderSource = p_contents; }

		public Color color { get; set; } = Color.white;
	}

	/// <summary>A font is a name here: the stand-in measures every font as GUIStyle.FONT_SIZE pixels.</summary>
	public class Font : Object
	{
		public Font() { name = ""; }
	}
}
