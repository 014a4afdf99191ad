using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Small helpers: layer changes over a hierarchy, a random pick from a list, and display casing.
/// </summary>
public static class MGTools
{
	/// <summary>
	/// Puts inRoot and every descendant on the named layer, hit boxes included.
	/// </summary>
	public static void recursiveLayerChange(Transform inRoot, string inLayerName)
	{
		setLayer(inRoot, LayerMask.NameToLayer(inLayerName));
	}
	
	private static void setLayer(Transform inRoot, int inLayer)
	{
		inRoot.gameObject.layer = inLayer;
		foreach (Transform child in inRoot)
			setLayer(child, inLayer);
	}
	
	/// <summary>
	/// A uniformly random element; the default value for an empty list.
	/// </summary>
	public static T getRandomElementFromList<T>(List<T> inList)
	{
		if (inList.Count == 0)
			return default(T);
		return inList[Random.Range(0, inList.Count)];
	}
	
	/// <summary>"fieldMedic" gives "field Medic".</summary>
	public static string ToSpaceSeparatedStringFromCamelCase(string inString)
	{
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < inString.Length; i++)
		{
			if (i > 0 && char.IsUpper(inString[i]) && !char.IsUpper(inString[i - 1]) && inString[i - 1] != ' ')
				sb.Append(' ');
			sb.Append(inString[i]);
		}
		return sb.ToString();
	}
	
	/// <summary>"fieldMedic" gives "FIELD MEDIC".</summary>
	public static string ToUpperFromCamelCase(string inString)
	{
		return ToSpaceSeparatedStringFromCamelCase(inString).ToUpper();
	}
	
	/// <summary>Capitalises the first letter only: "heals the squad" gives "Heals the squad".</summary>
	public static string ToSentenceCase(string inString)
	{
		if (string.IsNullOrEmpty(inString))
			return inString;
		return char.ToUpper(inString[0]) + inString.Substring(1);
	}
	
	/// <summary>Capitalises the first letter of every word: "fire damage: 10" gives "Fire Damage: 10".</summary>
	public static string ToCapitalCase(string inString)
	{
		char[] chars = inString.ToCharArray();
		for (int i = 0; i < chars.Length; i++)
		{
			if (i == 0 || chars[i - 1] == ' ')
				chars[i] = char.ToUpper(chars[i]);
		}
		return new string(chars);
	}
}
