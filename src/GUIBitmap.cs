/*
 * Displays a texture as a GUI object, drawing it with Graphics.DrawTexture on repaint through a
 * source rectangle built from the u/v offset, scaleU/scaleV and the scale mode. Setting texture
 * resizes the object to the texture's pixel size, or 1×1 for null. With no material assigned, it
 * uses a shared static material built once from inline shader source. Update and Draw do nothing
 * while there is no texture.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIBitmap :GUIInteractiveObject {
	Texture _texture;
	BitmapScaleMode _scaleMode;
	string _blendString;
	Material _material;
	/// <summary>
	/// Shared by every instance and built only once, so the blend string in use is the one held by
	/// the instance that built it.
	/// </summary>
	static Material _defaultMaterial;
	float _u;
	float _v;
	float _scaleU;
	float _scaleV;

	public GUIBitmap () : this (defaultName, null) {}
	public GUIBitmap (Texture p_texture) : this (defaultName, p_texture) {}
	public GUIBitmap (string p_name) : this (p_name, null) {}
	public GUIBitmap (string p_name, Texture p_texture) : base (p_name) {
		this._u = 0;
		this._v = 0;
		this._scaleU = 1;
		this._scaleV = 1;
		_blendString = "SrcAlpha OneMinusSrcAlpha";
		wrapMode = TextureWrapMode.Repeat;
		// Assigning null selects the shared default material.
		material = null;

		texture = p_texture;
	}
	protected static string defaultName {
		get {
			return "$GUIBitmap" + GUIDisplayObject.instanceCount;
		}
	}

	public Texture texture {
		get {
			return _texture;
		}
		set {
			_texture = value;
			// A null texture gives a size of 1×1.
			width = (value == null) ? 1 : value.width;
			height = (value == null) ? 1 : value.height;
		}
	}
	public virtual BitmapScaleMode scaleMode {
		get {
			return _scaleMode;
		}
		set {
			_scaleMode = value;
		}
	}			

	public virtual Material material {
		get {
				return this._material;
		}
		set {
			if (value == null) {
				// The default material is built from the shader text only on first need; later
				// instances reuse it.
				if (_defaultMaterial == null) {
					string shaderCode = (	"Shader \"GUIShader\" { " +
											"Properties { _Color (\"Main Color\", Color) = (1,1,1,1) } " +
											"SubShader { Tags { \"Queue\" = \"Transparent\" }    " +
											   "Pass {         " +
											   "Blend " + _blendString + "        " +
											   "ColorMask RGBA         " +
											   "SetTexture [_MainTex] { constantColor[_Color] combine texture*constant  }     } } } "
										   );
					_defaultMaterial = new Material (shaderCode);
				}
				_material = _defaultMaterial;
			} else {
			   _material = value;
			}
		}

	}

	public virtual float u {
			 get {
					 return _u;
			 }
			 set {
					 _u = value;
			 }
	}
	public virtual float v {
			 get {
					 return _v;
			 }
			 set {
					 _v = value;
			 }
	}
	public virtual Vector2 uv {
			 get {
					 return new Vector2 (u, v);
			 }
			 set {
					 u = value.x;
					 v = value.y;
			 }
	}
	public virtual float scaleU {
			 get {
					 return _scaleU;
			 }
			 set {
					 _scaleU = value;
			 }
	}
	public virtual float scaleV {
			 get {
					 return _scaleV;
			 }
			 set {
					 _scaleV = value;
			 }
	}
	public virtual Vector2 scaleUV {
			 get {
					 return new Vector2 (scaleU, scaleV);
			 }
			 set {
					 scaleU = value.x;
					 scaleV = value.y;
			 }
	}

	protected override void Transform () {
			base.Transform ();
	}

	/// <summary>
	/// Sets the material's color. With the shared default material, that color is shared by every
	/// bitmap using it.
	/// </summary>
	protected override Color currentColor {
		set {
			_material.color = value;
		}
	}

	protected override void Update () {
		if (texture == null) {
			return;
		}
		base.Update ();
	}

	protected override void Draw () {
		if (texture == null) {
			return;
		}
	   


		if (Event.current.type == EventType.Repaint) {
			float sX = 1;
			float sY = 1;
			// Scale factors shrink or enlarge the normalized source rectangle. In FitWidth, a
			// 200×100 object (ratio 2) showing a 100×100 texture (ratio 1) gets sY = 0.5, so half
			// the texture height is stretched to fit and the aspect ratio holds. Pattern on a
			// 300-wide object with a 100-wide texture gives sX = 3, three copies with Repeat wrap.
			// Any other mode leaves 1,1 and stretches the whole texture over the rect.
			float sParent = width / height;
			float textureParent = (float)texture.width / texture.height;
			switch (_scaleMode) {
				case BitmapScaleMode.Pattern :
				   sX = width / texture.width;
				   sY = height / texture.height;
				   break;
				case BitmapScaleMode.FitWidth :
				   sX = 1;
				   sY = textureParent / sParent;
				   break;
				case BitmapScaleMode.FitHeight :
				   sX = sParent / textureParent;
				   sY = 1;
				   break;
			}
          if (Event.current.type == EventType.Repaint) {
				// The slice values are border sizes, in pixels, that DrawTexture leaves unscaled.
				Graphics.DrawTexture(rect, 
									 texture,
								 new Rect(_u, _v, _scaleU * sX, _scaleV*sY), 
												  sliceLeft, 
												 sliceRight, 
												   sliceTop, 
												sliceBottom,
				material);
			}
		}  
		base.Draw ();
	}
	
}		
