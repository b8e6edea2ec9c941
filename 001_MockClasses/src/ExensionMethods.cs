/*
 * Adds a GameObject extension that returns every attached component castable to T, such as an
 * interface, as an array.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ExensionMethods
{
	// GetInterfaces()
	//
	public static T[] GetInterfaces<T>(this GameObject inObj) where T : class
	{
		var components = inObj.GetComponents<Component>();
		List<T> ts = new List<T>();
		for (int i = 0; i < components.Length; i++)
		{
			var I = components[i] as T;
			if (I != null)
				ts.Add(I);
		}
		
		return ts.ToArray();
	}
}
