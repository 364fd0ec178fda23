// Replacement of the utility library (eXtends): conversions and string and collection helpers.
// Each works both as a static call (eXtendsConvert.ToFloat(s, ".")) and as an extension method
// (s.ToFloat(".")), as the callers use them.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class eXtendsConvert
{
	/// <summary>The number in the text (invariant form, a fraction rounded); 0 when there is none.</summary>
	public static int ToInt32(this string value) { return Convert.ToInt32(ToDouble(value, ".")); }

	/// <summary>Rounded to the nearest whole number, as System.Convert does.</summary>
	public static int ToInt32(this float value) { return Convert.ToInt32(value); }

	/// <summary>The number in the text, with the given decimal separator; 0 when there is none.</summary>
	public static float ToFloat(this string value, string decimalSeparator) { return (float)ToDouble(value, decimalSeparator); }

	public static float ToFloat(int value) { return value; }

	static double ToDouble(string value, string decimalSeparator)
	{
		NumberFormatInfo format = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
		format.NumberDecimalSeparator = decimalSeparator;
		double result;
		return double.TryParse(value, NumberStyles.Float, format, out result) ? result : 0.0;
	}

	/// <summary>
	/// A colour from "#RRGGBB" or "#RRGGBBAA" (the '#' may be left out), or from "r,g,b" or
	/// "r,g,b,a" with components from 0 to 1 ('.' decimals); anything else is black.
	/// </summary>
	public static Color ToColor(string value)
	{
		value = value == null ? string.Empty : value.Trim();
		string[] parts = value.Split(',');
		if (parts.Length >= 3)
			return new Color(ToFloat(parts[0], "."), ToFloat(parts[1], "."), ToFloat(parts[2], "."), parts.Length > 3 ? ToFloat(parts[3], ".") : 1f);
		string hex = value.TrimStart('#');
		uint rgba;
		if ((hex.Length != 6 && hex.Length != 8) || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgba))
			return Color.black;
		if (hex.Length == 6) rgba = (rgba << 8) | 0xFF;
		return new Color((rgba >> 24) / 255f, ((rgba >> 16) & 0xFF) / 255f, ((rgba >> 8) & 0xFF) / 255f, (rgba & 0xFF) / 255f);
	}

	/// <summary>The enum value of that number; ignoreCase is for names, as in Enum.Parse, and numbers have none.</summary>
	public static object ToEnum(this int value, Type enumType, bool ignoreCase) { return Enum.ToObject(enumType, value); }

	/// <summary>The number with its whole part padded with zeros to `left` digits and `right` decimals: 3 with (2, 0, ".") is "03".</summary>
	public static string ToPad(this float value, int left, int right, string decimalSeparator)
	{
		string text = Math.Abs(value).ToString("F" + right, CultureInfo.InvariantCulture);
		string[] parts = text.Split('.');
		string result = parts[0].PadLeft(left, '0');
		if (parts.Length > 1) result += decimalSeparator + parts[1];
		return value < 0 ? "-" + result : result;
	}

	/// <summary>The date as SQL writes it: "yyyy-MM-dd HH:mm:ss".</summary>
	public static string ToDateTimeSQL(this DateTime value) { return value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
}

public static class eXtendsString
{
	/// <summary>True for null or "".</summary>
	public static bool IsEmpty(this string value) { return string.IsNullOrEmpty(value); }

	/// <summary>"" for null.</summary>
	public static string ToNotNull(this string value) { return value ?? string.Empty; }

	/// <summary>Every occurrence of oldValue removed.</summary>
	public static string Remove(this string value, string oldValue) { return value.Replace(oldValue, string.Empty); }

	/// <summary>Every occurrence of oldValue replaced by the number, written in invariant form.</summary>
	public static string Replace(this string value, string oldValue, int newValue) { return value.Replace(oldValue, newValue.ToString(CultureInfo.InvariantCulture)); }
}

public static class eXtendsRect
{
	/// <summary>The same rect moved down by y.</summary>
	public static Rect AddY(this Rect rect, float y) { rect.y += y; return rect; }
}

public static class eXtendsArray
{
	public static List<T> ToList<T>(this T[] array) { return new List<T>(array); }
}

namespace eXtends
{
	public static class eXtendsDictionary
	{
		/// <summary>A form with one field for each entry.</summary>
		public static WWWForm ToWWWForm(this Dictionary<string, string> fields)
		{
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> field in fields) form.AddField(field.Key, field.Value);
			return form;
		}
	}
}
