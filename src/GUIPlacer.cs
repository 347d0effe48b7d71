/*
 * Lets GUI objects registered through Place be picked up with the mouse and reports their
 * positions relative to their alignment. Update flags the object under the pointer on mouse-down
 * and clears the flags on mouse-up. Holding Left Alt while dragging logs the offset each frame,
 * and deactivating the game object logs all offsets and empties the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GUIPlacerObject {
	public GUIInteractiveObject guiObject;
	public HorizontalAlign horizontalAlign;
	public VerticalAlign verticalAlign;
	
	public GUIPlacerObject (GUIInteractiveObject p_object,HorizontalAlign p_horizontalAlign, VerticalAlign p_verticalAlign) {
		guiObject = p_object;
		horizontalAlign = p_horizontalAlign;
		verticalAlign = p_verticalAlign;
	}
}

public class GUIPlacer : MonoBehaviour {
	static bool _isDragging;
	static GUIPlacerObject _draggedObject;
	static List<GUIPlacerObject> _listObjectsToPlace;
	static List<GUIPlacerObject> listObjectsToPlace {
		get {
			if (_listObjectsToPlace == null) _listObjectsToPlace = new List<GUIPlacerObject>();
			return _listObjectsToPlace;
		}
		set {
			_listObjectsToPlace = value;
		}
	}
	
	static Vector2 _baseSnap;
	
	public static Vector2 baseSnap {
		get {
			return _baseSnap;
		}
		set {
			_baseSnap = value;
		}
	}
	
	public static void Place(GUIInteractiveObject p_object, HorizontalAlign p_horizontalAlign, VerticalAlign p_verticalAlign){
		listObjectsToPlace.Add(new GUIPlacerObject(p_object, p_horizontalAlign, p_verticalAlign));
	}
	
	void Awake(){
		baseSnap = new Vector2(10, 10);
	}
	
	void Update(){
		foreach (GUIPlacerObject obj in listObjectsToPlace){
			// The loop breaks at the first hit, so only one object starts a drag per click: the
			// earliest registered among those under the pointer.
			if (obj.guiObject.screenRect.Contains(GUIStage.stage.mousePosition) && Input.GetMouseButtonDown(0) && !obj.guiObject.isDrag){
				_draggedObject = obj;
				_isDragging = true;
				obj.guiObject.isDrag = true;
				break;
			}
			// Mouse-up clears isDrag on every object the loop visits.
			if (Input.GetMouseButtonUp(0)){
				_draggedObject = null;
				_isDragging = false;
				obj.guiObject.isDrag = false;
			}
		}
		
		DebugPosition();
		Snap();
	}
	
	void DebugPosition(){
		if (_isDragging && Input.GetKey(KeyCode.LeftAlt)){
			Vector2 pos = CalculatePos(_draggedObject);
			Debug.Log(_draggedObject.guiObject.name+" = new Vector2("+pos.x+", "+pos.y+")");
		}
	}
	
	/// <summary>
	/// Turns the object's x, y into an offset from its anchor: with x 500 on an 800-wide stage,
	/// CENTER gives 100, RIGHT gives -300, and any other alignment keeps 500.
	/// </summary>
	Vector2 CalculatePos(GUIPlacerObject p_object){
		float posX = p_object.guiObject.x;
		if (p_object.horizontalAlign == HorizontalAlign.CENTER) posX -= (GUIStage.stage.width / 2);
		if (p_object.horizontalAlign == HorizontalAlign.RIGHT) posX -= (GUIStage.stage.width);
		
		float posY = p_object.guiObject.y;
		if (p_object.verticalAlign == VerticalAlign.CENTER) posY -= (GUIStage.stage.height / 2);
		if (p_object.verticalAlign == VerticalAlign.BOTTOM) posY -= (GUIStage.stage.height);
		
		return (new Vector2(posX, posY));
	}
	
	void Snap(){
	}
	
	void OnDisable(){
		// Reports only when the whole game object is inactive, not when just this component is
		// disabled; setting the list to null lets the getter start an empty one.
		if (!this.gameObject.active && listObjectsToPlace.Count > 0){
			string debugText = "---- PLACER POSITIONS ---- \n\n";
			foreach (GUIPlacerObject obj in listObjectsToPlace){
				Vector2 pos = CalculatePos(obj);
				debugText += string.Format("{0} = new Vector2({1}, {2});\n", obj.guiObject.name, pos.x, pos.y);
			}
			Debug.Log(debugText);
			listObjectsToPlace = null;
		}
	}
}
