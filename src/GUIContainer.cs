/*
 * A GUI object holding an ordered list of children. It draws itself, then each child in list
 * order, and reports where an object sits in the tree. A child's depth is its index in its
 * parent's list, so swapping entries changes draw order. Adding and removing children keeps a
 * cached count in step with the list and dispatches ADDED or REMOVED on the child. It can also
 * compute the screen rectangle covering itself and its visible descendants, and convert that
 * rectangle to local coordinates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GUIContainer : GUIInteractiveObject {
	 protected List<GUIDisplayObject> childList;
	 private int _childCount;
	 /// <summary>
	 /// Static buffer reused by every pathIndex call, so a returned list is cleared and refilled
	 /// the next time any container reads pathIndex.
	 /// </summary>
	 static List<int> _pathIndex;

	 public GUIContainer () : this (defaultName) {}
	 public GUIContainer (string p_name) : base (p_name) {
			// 100 is only the starting capacity, not a limit.
			childList = new List<GUIDisplayObject> (100);
			_childCount = 0;
	 }
	 protected static string defaultName {
			get {
					return "$GUIContainer" + GUIDisplayObject.instanceCount;
			}
	 }
	 public int childCount {
			 get {
					 return _childCount;
			 }
	 }
	 public virtual GUIDisplayObject this[int pos] {
			 get {
					 return childList[pos];
			 }
	 }
	 /// <summary>
	 /// Linear search that returns the first child with a matching name, or null if there is none.
	 /// </summary>
	 public virtual GUIDisplayObject this[string name] {
			 get {
					 int l = childList.Count;
					 for (int i = 0; i < l; i++) {
							 if (childList[i].name == name) {
									 return childList[i];
							 }
					 }
					 return null;
			 }
	 }
	 /// <summary>
	 /// Root objects report 0. The setter ignores roots and indices at or past childCount, and
	 /// swaps with the child at that index rather than shifting: setting A's depth to 2 in A,B,C
	 /// gives C,B,A.
	 /// </summary>
	 public int depth {
			 get {
					 return (parent == null) ? 0 : parent.childList.IndexOf (this);
			 }
			 set {
					 if (parent == null)
							 return;
					 if (value >= parent.childCount)
							 return;
					 parent.SwapChildrenAt (depth , value);
			 }
	 }
	 /// <summary>
	 /// Builds this object's name followed by each ancestor's, then reverses the list, so C inside
	 /// B inside root A yields "A/B/C".
	 /// </summary>
	 public string path {
			 get {
					 GUIDisplayObject parentObject = parent;
					 string resultPath = name;
					 while (parentObject != null) {
							 resultPath += "|"+parentObject.name;
							 parentObject = parentObject.parent;
					 }
					 string[] parents = resultPath.Split('|');
					 Array.Reverse(parents);
					 return string.Join ("/", parents);
			 }
	 }
	 /// <summary>
	 /// Depth indices from the root down, including the root's 0. For C at index 2 in B, and B at
	 /// index 1 in root R, the list is [0,1,2].
	 /// </summary>
	 public List<int> pathIndex {
			 get {
					 if (_pathIndex == null) {
							 _pathIndex = new List<int>(200);
					 }

					 GUIContainer parentObject = parent;
					 int i = depth;
					 _pathIndex.Clear ();
					 _pathIndex.Add(i);
					 while (parentObject != null) {
							 _pathIndex.Add (parentObject.depth);
							 parentObject = parentObject.parent;
					 }
					 _pathIndex.Reverse ();
					 return _pathIndex;
			 }      
	 }

	 /// <summary>
	 /// The list does not reject duplicates, so the same child added twice appears twice. ADDED
	 /// fires after the child is already in the list.
	 /// </summary>
	 public virtual GUIDisplayObject AddChild (GUIDisplayObject p_child) {
			 parentSet = p_child;
			 childList.Add (p_child);
			 _childCount = childList.Count;
			 p_child.Dispatch (GUIEventType.ADDED);
			 return p_child;
	 }
	 public virtual GUIDisplayObject RemoveChild (GUIDisplayObject p_child) {
			 // Returns null when the object was not a child, and then fires no event.
			 if (childList.Remove(p_child)){
					 _childCount = childList.Count;
					 p_child.Dispatch (GUIEventType.REMOVED);
					 return p_child;
			 }
			 return null;
	 }
	 /// <summary>
	 /// An index outside the list throws ArgumentOutOfRangeException before anything changes.
	 /// </summary>
	 public virtual GUIDisplayObject RemoveChildAt (int p_depth) {
			 GUIDisplayObject go = childList[p_depth];
			 childList.RemoveAt(p_depth);
			 _childCount = childList.Count;
			 go.Dispatch (GUIEventType.REMOVED);
			 return go;
	 }
	 public virtual void SwapChildren (GUIDisplayObject p_child0, GUIDisplayObject p_child1) {
			 int id0 = childList.IndexOf(p_child0);
			 if (id0 < 0)
					 return;

			 int id1 = childList.IndexOf(p_child1);
			 if (id1 < 0) {
					 return;
			 }
			 SwapChildrenAt (id0, id1);
	 }
	 /// <summary>
	 /// Exchanges two list slots in place, leaving the count as it was.
	 /// </summary>
	 public virtual void SwapChildrenAt (int p_child0, int p_child1) {
			 GUIDisplayObject temp = childList[p_child0];
			 childList[p_child0] = childList[p_child1];
			 childList[p_child1] = temp;
	 }

	 /// <summary>
	 /// Starts from this object's screenRect and widens it to include every visible child whose
	 /// alpha is at least 0, recursing into containers. An own rect of (0,0,100,100) with a child
	 /// at (50,80,100,50) gives (0,0,150,130).
	 /// </summary>
	 public Rect maxScreenRect {
			 get {
					 int l = childCount;
					 GUIDisplayObject go ;
					 Rect rect = screenRect;
					 Rect subRect ;

					 float left =  rect.x;
					 float right = rect.xMax;
					 float top = rect.yMin;
					 float bottom = rect.yMax;

					 for (int i = 0; i < l; i++)  {
							 go = childList[i];
							 if (go.alpha < 0f)
									 continue;
							 if (!go.visible)
									 continue;
							 if (go is GUIContainer) {
									 subRect = (go as GUIContainer).maxScreenRect;
							 } else {
									 subRect = go.screenRect;
							 }
							 left = Mathf.Min (subRect.x, left);
							 right = Mathf.Max (subRect.x + subRect.width, right);
							 top = Mathf.Min (subRect.y, top);
							 bottom = Mathf.Max (subRect.y + subRect.height, bottom);
					 }

					 return new Rect(left, top, right - left, bottom - top);
			 }
	 }

	 /// <summary>
	 /// Converts the corners of maxScreenRect into local coordinates.
	 /// </summary>
	 public virtual Rect bounding {
			 get {
					 float x = maxScreenRect.x;
					 float y = maxScreenRect.y;
					 float xm = maxScreenRect.xMax;
					 float yM = maxScreenRect.yMax;
					 Vector2 p0 = ScreenToLocal(new Vector2(x,y));
					 Vector2 p1 = ScreenToLocal(new Vector2(xm,yM));
					 return new Rect (p0.x, p0.y, p1.x-p0.x, p1.y-p0.y);
			 }
	 }

	 /// <summary>
	 /// Children are drawn after this object and in list order, so later children end up on top.
	 /// </summary>
	 protected override void Draw () {
		 base.Draw ();
		 int l = childList.Count;
		 for (int i = 0; i < l; i++) {
				 baseOnGUI (childList[i]);
		 }
	 }

}
