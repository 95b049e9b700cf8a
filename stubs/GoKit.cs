// Stand-in for GoKit, the open-source tween library: Go.to with a colour property tweened by
// name, and the Transform tweens localPositionTo and scaleFrom. A small working replacement: each
// value moves linearly from its start to its end over the duration, one step a frame, driven by
// the Update of a hidden object.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Starts tweens. The hidden driver object is made on first use and made again when it has been
/// destroyed; the tweens it was running are lost with it.
/// </summary>
public static class Go
{
	private static GoDriver driver;

	public static GoTween to(object target, float duration, GoTweenConfig config)
	{
		GoTween tween = new GoTween(target, duration);
		foreach (GoTweenConfig.ColorProperty prop in config.ColorProperties)
			tween.AddColorProperty(prop.Name, prop.EndValue, prop.IsRelative);
		Add(tween);
		return tween;
	}

	public static void Add(GoTween tween)
	{
		if (driver == null)
		{
			GameObject go = new GameObject("GoKit Driver");
			Object.DontDestroyOnLoad(go);
			driver = go.AddComponent<GoDriver>();
		}
		driver.Tweens.Add(tween);
	}
}

/// <summary>
/// Runs the tweens, one step a frame.
/// </summary>
internal class GoDriver : MonoBehaviour
{
	internal List<GoTween> Tweens = new List<GoTween>();

	private void Update()
	{
		// A copy, so a setter that starts a new tween does not change the list being walked.
		foreach (GoTween tween in new List<GoTween>(Tweens))
		{
			if (!tween.Step(Time.deltaTime))
				Tweens.Remove(tween);
		}
	}
}

/// <summary>
/// One tween: a target and the values that move on it. Start values are read when it is made.
/// </summary>
public class GoTween
{
	public object Target;
	public float Duration;
	public float Elapsed;

	private List<System.Action<float>> setters = new List<System.Action<float>>();

	public GoTween(object target, float duration)
	{
		Target = target;
		Duration = duration;
	}

	public void AddSetter(System.Action<float> setter)
	{
		setters.Add(setter);
	}

	public void AddColorProperty(string name, Color endValue, bool isRelative)
	{
		object target = Target;
		PropertyInfo property = target.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		FieldInfo field = target.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		Color start = (Color)(property != null ? property.GetValue(target) : field.GetValue(target));
		Color end = endValue;
		if (isRelative)
			end = new Color(start.r + endValue.r, start.g + endValue.g, start.b + endValue.b, start.a + endValue.a);

		AddSetter(delegate(float k)
		{
			Color value = Color.Lerp(start, end, k);
			if (property != null)
				property.SetValue(target, value);
			else
				field.SetValue(target, value);
		});
	}

	/// <summary>
	/// Moves the values on by dt seconds. False when the tween is over or its target destroyed.
	/// </summary>
	public bool Step(float dt)
	{
		// A destroyed engine object compares equal to null.
		if (Target is Object engineObject && !engineObject)
			return false;

		Elapsed += dt;
		float k = Duration > 0.0f ? Mathf.Clamp01(Elapsed / Duration) : 1.0f;
		foreach (System.Action<float> setter in setters)
			setter(k);
		return k < 1.0f;
	}
}

/// <summary>
/// The properties a Go.to tween moves.
/// </summary>
public class GoTweenConfig
{
	public class ColorProperty
	{
		public string Name;
		public Color EndValue;
		public bool IsRelative;
	}

	public List<ColorProperty> ColorProperties = new List<ColorProperty>();

	public GoTweenConfig colorProp(string propName, Color endValue, bool isRelative)
	{
		ColorProperties.Add(new ColorProperty { Name = propName, EndValue = endValue, IsRelative = isRelative });
		return this;
	}
}

/// <summary>
/// Transform tweens.
/// </summary>
public static class GoKitTransformExtensions
{
	/// <summary>
	/// Moves localPosition to endValue (relative: to start + endValue).
	/// </summary>
	public static GoTween localPositionTo(this Transform t, float duration, Vector3 endValue, bool isRelative)
	{
		Vector3 start = t.localPosition;
		Vector3 end = isRelative ? start + endValue : endValue;
		GoTween tween = new GoTween(t, duration);
		tween.AddSetter(delegate(float k) { t.localPosition = Vector3.Lerp(start, end, k); });
		Go.Add(tween);
		return tween;
	}

	/// <summary>
	/// Sets localScale to fromValue (relative: current + fromValue) at once and moves it back to
	/// the current localScale.
	/// </summary>
	public static GoTween scaleFrom(this Transform t, float duration, Vector3 fromValue, bool isRelative)
	{
		Vector3 end = t.localScale;
		Vector3 start = isRelative ? end + fromValue : fromValue;
		t.localScale = start;
		GoTween tween = new GoTween(t, duration);
		tween.AddSetter(delegate(float k) { t.localScale = Vector3.Lerp(start, end, k); });
		Go.Add(tween);
		return tween;
	}
}
