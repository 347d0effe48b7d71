/*
 * Four integer rectangle edge values; zero returns a new instance with every edge at 0.
 */
using UnityEngine;

public struct RectGuide {

       public int left;
       public int right;
       public int top;
       public int bottom;

       public RectGuide(int p_left, int p_right, int p_top, int p_bottom) {
               left = p_left;
               right = p_right;
               top = p_top;
               bottom = p_bottom;
       }

       public static RectGuide zero {
               get {
                       return new RectGuide (0,0,0,0);
               }
       }

}
