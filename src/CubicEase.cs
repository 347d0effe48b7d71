/// <summary>
/// Cubic easing curves that map a progress ratio to an eased ratio; every one returns 0 at 0 and 1
/// at 1.
/// </summary>
public class CubicEase 
{
	public static TransitionHandler In = delegate(float p_r) { return p_r * p_r * p_r; };
	public static TransitionHandler Out = delegate(float p_r) { return p_r * (p_r * (p_r - 3) + 3); };
	public static TransitionHandler InOut = delegate(float p_r) { return -2 * p_r * (p_r * (p_r - 1.5f)); };
	public static TransitionHandler OutIn = delegate(float p_r) { return p_r * (p_r * (4 * p_r - 6) + 3); };
	/// <summary>
	/// Dips below zero first: at 0.5 it gives 0.5 − 0.75 = −0.25.
	/// </summary>
	public static TransitionHandler BackIn = delegate(float p_r) { return p_r * (p_r * (4 * p_r - 3)); };
	/// <summary>
	/// Overshoots: at 0.5 it gives 0.5 − 2.25 + 3 = 1.25.
	/// </summary>
	public static TransitionHandler OutBack = delegate(float p_r) { return p_r * (p_r * (4 * p_r - 9) + 6); };
}
