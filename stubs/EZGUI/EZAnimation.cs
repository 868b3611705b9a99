// Stand-in for EZ GUI's EZAnimation, as far as its easing functions go.
public class EZAnimation
{
	/// <summary>Cubic ease out: t is the time gone, b the start, c the change and d the duration.</summary>
	public static float cubicOut(float t, float b, float c, float d)
	{
		t = t / d - 1f;
		return c * (t * t * t + 1f) + b;
	}
}
