using System;
using System.Collections.Generic;

/// <summary>
/// A dictionary kept in a public field so that it is saved along with the object that holds it.
/// </summary>
[Serializable]
public class SerializableDictionary<TKey, TValue>
{
	public Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();

	public static T New<T>() where T : SerializableDictionary<TKey, TValue>, new()
	{
		return new T();
	}
}
