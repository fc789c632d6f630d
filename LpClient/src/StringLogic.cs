/*
 * Fills {name} placeholders in text, either from a dictionary or from alternating key and value
 * strings.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class StringLogic
{
	public static string ProcessConstantString(this string str, Dictionary<string, string> parameters) {
		var result = string.Empty;

		if (str != null) {
			
			// Each {word} placeholder is replaced by its value, or removed when the key is absent.
			// A null string gives an empty string.
			result = Regex.Replace(str, @"\{(\w*?)\}", match => 
				{
					var key = match.Groups[1].Value;
					if (parameters.ContainsKey(key) == true) {
						return parameters[key];
					}
					return string.Empty;
				});
		}
		return result;
	}
		
	public static string Process(this string str, Dictionary<string, string> parameters) {
		return ProcessConstantString (str, parameters);
	}

    public static string Process(this string str, params string[] strings)
	{
	   var parameters = new Dictionary<string, string>();
		// The strings pair up as key, value, and a trailing odd string is ignored. A repeated key
		// makes Dictionary.Add throw.
		for (int i = 0; i < strings.Length; i = i + 2) 
		{
			if (i+1 < strings.Length) 
			{
                parameters.Add (strings[i], strings[i+1]);
			}	
		}
        
        return ProcessConstantString(str, parameters);
	}

	public static string RemoveLastCharacter(string s)
	{
		// An empty string is returned unchanged.
		if (s.Length > 0)
		{
            s = s.Remove(s.Length - 1);
		}
		return s;
	}
}
