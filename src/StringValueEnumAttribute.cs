using System;
using System.Reflection;

/// <summary>
/// Helper class to allow enums with associated strings, e.g.
/// 
/// 
/// enum ePage
/// {
/// 	[StringValue("__my_profile_page__")]
///   	MyProfile,
/// 	[StringValue("__my_team_page__")]
///     MyTeam,
///     [StringValue("__my_league_page__")]
///     MyLeagueProfile,
/// }		
/// 	 
///  To retrieve the string values:
/// 
/// 	string member = ePage.MyProfile.GetStringValue();	// Value == "__my_profile_page__"	                          
/// </summary>
/// 

[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public class StringValueAttribute : Attribute
{
	#region Constructor

	public StringValueAttribute(string value)
	{
		stringValue = value;
	}

	#endregion

	#region Properties

	public string stringValue { get; protected set; }

	#endregion
}

public static class StringValueExtension
{
	#region Methods
	/// <summary>
	/// Looks up the attribute on the enum member. Returns null if the member has none. SceneFader
	/// passes this result as the scene name to load.
	/// </summary>
	public static string GetStringValue(this Enum value)
	{
		// Get the type
		Type type = value.GetType();

		// Get fieldinfo
		FieldInfo fieldInfo = type.GetField(value.ToString ());
          
		// Get the stringvalue attributes
		var attribs = fieldInfo.GetCustomAttributes(typeof(StringValueAttribute), false) as StringValueAttribute[];

	    // Return the first if there was a match.
	    return attribs.Length > 0 ? attribs [0].stringValue : null;
	}
	#endregion
}
