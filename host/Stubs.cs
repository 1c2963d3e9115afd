// Host: scenes not built yet.
using UnityEngine;
public static partial class Host
{
	static void MainScene() { }
	static void SetupScene() { }
	static void EditorScene() { }
	static void ComponentsScene() { }
	static GameObject HighScorePrefab() { return GameObject.Prefab("HighScore"); }
	static void PrintEditor(System.Text.StringBuilder sb) { }
	static void PrintComponents(System.Text.StringBuilder sb) { }
}
