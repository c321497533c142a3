/*
 * Builds a query string of name=value pairs. Each side is escaped with Uri.EscapeUriString, and a
 * null side becomes empty. Build always puts PackageId and ServerId=1 first, then the given
 * parameters in order, joined with "&".
 */
using System.Collections.Generic;
using System;

public class TrackingParameter
{
	public string Name
	{
		get;
		set;
	}

	public string Value
	{
		get;
		set;
	}

	public TrackingParameter(string name, string value)
	{
		Name = name;
		Value = value;
	}
	public override string ToString()
	{
		return string.Format("{0}={1}", Name == null ? string.Empty : Uri.EscapeUriString(Name), Value == null ? string.Empty : Uri.EscapeUriString(Value));
	}

	public static string Build(List<TrackingParameter> parameters = null)
	{
		// The two fixed entries take slots 0 and 1. Example: a null or empty list gives two pairs,
		// and two parameters a=1 and b=2 give "PackageId=…&ServerId=1&a=1&b=2".
		var result = new string[parameters == null ? 2 : parameters.Count + 2];
		result [0] = new TrackingParameter ("PackageId", EnvironmentInfo.PackageName).ToString ();
		result [1] = new TrackingParameter ("ServerId", "1").ToString ();

		if (parameters != null)
		{
			for (var i = 0; i < parameters.Count; i++)
			{
				result[i + 2] = parameters[i].ToString();
			}
		}
		return String.Join("&", result);
	}
}
