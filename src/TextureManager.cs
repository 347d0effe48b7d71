/*
 * Looks up inspector-assigned textures by asset name and builds the dictionary on first call. An
 * unknown name throws KeyNotFoundException, and a duplicate name throws while building.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
public class TextureManager
{
	public Texture2D[] textures;
	
	private Dictionary<string,Texture2D> _textures;
	
	public Texture2D GetTextures(string p_name){
		if(_textures == null){
			_textures = new Dictionary<string, Texture2D>(textures.Length);
			for (int i = 0; i < textures.Length; i++) {
				_textures.Add(textures[i].name, textures[i]);
			}
		}
		return _textures[p_name];
	}
}
