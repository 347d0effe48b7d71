using UnityEngine;

/// <summary>
/// Elastic curves map 0 to 0 and 1 to 1. OutSmall rushes out, overshoots once by about 9% (1.09 at
/// 0.31), dips back under by less than 1% and settles; cos(2.5 pi) is 0, so it ends on 1 exactly.
/// </summary>
public class ElasticEase
{
	public static TransitionHandler OutSmall = delegate(float p_r) { return 1 - Mathf.Pow(2, -10 * p_r) * Mathf.Cos(2.5f * Mathf.PI * p_r); };
}
