using System;
using System.Reflection;

/// <summary>
/// Reads and writes a field or property by name, public or not. The target's own type is searched
/// first and then its base types, so a hiding member wins over the hidden one. A missing member
/// reads as default(T), which is null for reference types, and ignores writes.
/// </summary>
public class Reflection
{
	private const BindingFlags MEMBER_FLAGS = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	#region Public Methods
	public static T GetValue<T>(object p_target, string p_name)
	{
		if (p_target == null) return default(T);

		object value;
		MemberInfo member = FindMember(p_target.GetType(), p_name);
		if (member is FieldInfo)
		{
			value = (member as FieldInfo).GetValue(p_target);
		}
		else if (member is PropertyInfo && (member as PropertyInfo).CanRead)
		{
			value = (member as PropertyInfo).GetValue(p_target, null);
		}
		else
		{
			return default(T);
		}

		// A value that cannot become a T reads as default(T) too.
		value = ChangeType(value, typeof(T));
		return value is T ? (T) value : default(T);
	}

	/// <summary>
	/// A value of another type is converted to the member's type when it can be, e.g. an int for a
	/// float member.
	/// </summary>
	public static void SetValue<T>(object p_target, string p_name, T p_value)
	{
		if (p_target == null) return;

		MemberInfo member = FindMember(p_target.GetType(), p_name);
		if (member is FieldInfo)
		{
			FieldInfo field = member as FieldInfo;
			field.SetValue(p_target, ChangeType(p_value, field.FieldType));
		}
		else if (member is PropertyInfo && (member as PropertyInfo).CanWrite)
		{
			PropertyInfo property = member as PropertyInfo;
			property.SetValue(p_target, ChangeType(p_value, property.PropertyType), null);
		}
	}
	#endregion

	#region Private Methods
	private static MemberInfo FindMember(Type p_type, string p_name)
	{
		for (Type type = p_type; type != null; type = type.BaseType)
		{
			FieldInfo field = type.GetField(p_name, MEMBER_FLAGS);
			if (field != null) return field;

			// Indexers are skipped; only plain properties are read or written.
			PropertyInfo property = type.GetProperty(p_name, MEMBER_FLAGS);
			if (property != null && property.GetIndexParameters().Length == 0) return property;
		}
		return null;
	}

	private static object ChangeType(object p_value, Type p_type)
	{
		if (p_value == null || p_type.IsInstanceOfType(p_value)) return p_value;
		if (p_type.IsEnum) return Enum.ToObject(p_type, p_value);
		if (p_value is IConvertible && typeof(IConvertible).IsAssignableFrom(p_type))
		{
			return Convert.ChangeType(p_value, p_type);
		}
		// Left as it is, so an impossible conversion fails with the reflection call's own error.
		return p_value;
	}
	#endregion
}
