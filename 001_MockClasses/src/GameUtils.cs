using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Small helpers the game's scripts share: editor asserts, scene loads, instantiating prefabs
/// under a parent, finding or adding components, and wrapping angles.
/// </summary>
public static class GameUtils
{
    /// <summary>
    /// Reports a failed condition while running in the editor; builds for a device ignore it.
    /// </summary>
    public static void EditorAssert(bool condition, string message)
    {
        if (Application.isEditor && !condition)
        {
            Debug.LogError("Assertion failed: " + message);
        }
    }

    public static void LoadLevel(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public static void LoadLevelAdditive(string sceneName)
    {
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
    }

    /// <summary>
    /// A copy of the prefab placed under parent (or at the root when parent is null), keeping the
    /// prefab's local position, rotation and scale.
    /// </summary>
    public static T Instantiate<T>(Transform parent, T prefab) where T : Object
    {
        return Object.Instantiate(prefab, parent);
    }

    public static T GetOrCreateComponent<T>(this GameObject gameObject) where T : Component
    {
        T component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Moves child under parent, keeping its local position, rotation and scale.
    /// </summary>
    public static void ChangeParentsLocally(Transform child, Transform parent)
    {
        child.SetParent(parent, false);
    }

    /// <summary>
    /// The same angle in [0, 360), e.g. -90 gives 270 and 450 gives 90.
    /// </summary>
    public static float WrapAngleDegrees(float degrees)
    {
        degrees %= 360f;
        return degrees < 0f ? degrees + 360f : degrees;
    }
}
