// Host: scenes not built yet.
using UnityEngine;
public static partial class Host
{
	static void EditorScene() { }
	static void ComponentsScene() { }
	static void PrintEditor(System.Text.StringBuilder sb) { }
	static void PrintComponents(System.Text.StringBuilder sb) { }
}
