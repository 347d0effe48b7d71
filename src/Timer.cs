using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// Runs an action once, after a delay. The static helpers create the timer and hand it to
/// TimerManager, which updates it every frame and drops it once completed.
/// </summary>
public class Timer
{
	#region Public Fields
	public bool isCompleted;
	#endregion

	#region Private Fields
	private const BindingFlags METHOD_FLAGS = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	private float _timeLeft;
	private EmptyHandler _callback;
	#endregion

	#region Constructor
	private Timer(float p_time, EmptyHandler p_callback)
	{
		_timeLeft = p_time;
		_callback = p_callback;
		isCompleted = false;
	}
	#endregion

	#region Public Methods
	/// <summary>
	/// Counts down by p_dt and fires once the time is used up. A delay of 0 fires on the first update.
	/// </summary>
	public void Update(float p_dt)
	{
		if (isCompleted) return;

		_timeLeft -= p_dt;
		if (_timeLeft > 0) return;

		// Completed before the call, so a callback that throws is still dropped by the manager.
		isCompleted = true;
		_callback();
	}

	/// <summary>
	/// Calls p_callback after p_time seconds.
	/// </summary>
	public static Timer TimedFunction(float p_time, EmptyHandler p_callback)
	{
		Timer timer = new Timer(p_time, p_callback);
		TimerManager.Add(timer);
		return timer;
	}

	/// <summary>
	/// Calls the method p_method of p_target with p_args after p_time seconds. Private methods and
	/// methods of base types are found too. The method is looked up now, so a wrong name or
	/// wrong arguments throw at the call site.
	/// </summary>
	public static Timer TimedFunction(float p_time, object p_target, string p_method, params object[] p_args)
	{
		if (p_args == null) p_args = new object[0];

		MethodInfo method = FindMethod(p_target.GetType(), p_method, p_args);
		if (method == null)
		{
			throw new MissingMethodException(p_target.GetType().Name, p_method);
		}

		ParameterInfo[] parameters = method.GetParameters();
		object[] args = new object[p_args.Length];
		for (int i = 0; i < args.Length; i++)
		{
			args[i] = ChangeType(p_args[i], parameters[i].ParameterType);
		}

		return TimedFunction(p_time, delegate
		{
			// A destroyed target is skipped, as Unity skips messages to destroyed objects.
			if (IsDestroyed(p_target)) return;
			try
			{
				method.Invoke(p_target, args);
			}
			catch (TargetInvocationException e)
			{
				// Rethrows the method's own exception rather than the reflection wrapper.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		});
	}

	/// <summary>
	/// Sets the field or property p_member of p_target to p_value after p_time seconds.
	/// </summary>
	public static Timer TimedAttrib(float p_time, object p_target, string p_member, object p_value)
	{
		return TimedFunction(p_time, delegate
		{
			if (IsDestroyed(p_target)) return;
			Reflection.SetValue(p_target, p_member, p_value);
		});
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Searches the type and then its base types, so an override or a hiding method wins over the
	/// base one. Among methods of the same name, the first whose parameters take the arguments is used.
	/// </summary>
	private static MethodInfo FindMethod(Type p_type, string p_name, object[] p_args)
	{
		for (Type type = p_type; type != null; type = type.BaseType)
		{
			MethodInfo[] methods = type.GetMethods(METHOD_FLAGS);
			for (int i = 0; i < methods.Length; i++)
			{
				if (methods[i].Name == p_name && Accepts(methods[i].GetParameters(), p_args))
				{
					return methods[i];
				}
			}
		}
		return null;
	}

	private static bool Accepts(ParameterInfo[] p_parameters, object[] p_args)
	{
		if (p_parameters.Length != p_args.Length) return false;

		for (int i = 0; i < p_args.Length; i++)
		{
			Type type = p_parameters[i].ParameterType;
			if (p_args[i] == null)
			{
				if (type.IsValueType && Nullable.GetUnderlyingType(type) == null) return false;
			}
			else if (!type.IsInstanceOfType(p_args[i]))
			{
				// Numbers are accepted for other number types and enums, e.g. 1 for a float.
				if (!(p_args[i] is IConvertible) || !(type.IsPrimitive || type.IsEnum)) return false;
			}
		}
		return true;
	}

	private static object ChangeType(object p_value, Type p_type)
	{
		if (p_value == null || p_type.IsInstanceOfType(p_value)) return p_value;
		if (p_type.IsEnum) return Enum.ToObject(p_type, p_value);
		return Convert.ChangeType(p_value, p_type);
	}

	private static bool IsDestroyed(object p_target)
	{
		// Unity objects compare equal to null once destroyed.
		UnityEngine.Object unityObject = p_target as UnityEngine.Object;
		return !ReferenceEquals(unityObject, null) && unityObject == null;
	}
	#endregion
}
