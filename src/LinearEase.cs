/// <summary>
/// Identity easing curve; Tween&lt;T&gt; uses it when it is given no transition.
/// </summary>
public class LinearEase 
{
	public static TransitionHandler Ease = delegate(float p_r) { return p_r; };
}
