using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the start command does, from cleared statics (the scripts keep theirs as in Unity,
/// where a scene loads once), with the output captured.
/// </summary>
public static class Fresh
{
	public static StringWriter Start(string scene = "Splash")
	{
		foreach (Type type in typeof(DataWrapper).Assembly.GetTypes().Where(t => t.Namespace == null))
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsLiteral && !field.IsInitOnly && !field.FieldType.IsArray)
				{
					field.SetValue(null, field.FieldType == typeof(string) ? string.Empty
						: field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
		}
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		Program.Start(scene);
		return output;
	}

	public static T Get<T>(string name)
	{
		return Scenes.Find(name).GetComponent<T>();
	}

	public static IEnumerable<Transform> Children(string name)
	{
		Transform t = Scenes.Find(name).transform;
		return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i));
	}

	/// <summary>The ids drawn in a context, by the context's object name.</summary>
	public static string Items(string context)
	{
		return string.Join(" ", Children(context).Select(t => t.GetComponent<BookItemController>().eventKey));
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Program.Run(line);
		}
	}
}
