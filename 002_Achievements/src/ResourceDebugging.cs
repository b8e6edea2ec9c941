/*
 * Builds text reports of the meshes and textures Unity holds, for debugging. GetLoadedResources
 * gathers them with Resources.FindObjectsOfTypeAll and can add each object's runtime memory size
 * from the Profiler. GetActiveResources gathers them with Object.FindObjectsOfType and lists names
 * only. The flag argument picks which of the mesh and texture sections appear. Each list is sorted
 * by name without regard to case, and entries with a null or empty name are left out of the text.
 */
using UnityEngine;
using UnityEngine.Profiling;
using System.Text;

/// <summary>
/// Resource debugging - Debug utility for reporting currently loaded unity resources
/// </summary>
public static class ResourceDebugging
{

    /// <summary>
    /// These values serve as bit positions for ResourceTypeFlag: Mesh 0 gives 1, Texture 1 gives 2,
    /// so All is 3.
    /// </summary>
    public enum ResourceType
    {
        Mesh,
        Texture,
    };

    [System.Flags]
    public enum ResourceTypeFlag
    {
        Mesh = 1 << (int)ResourceType.Mesh,
        Texture = 1 << (int)ResourceType.Texture,

        All = Mesh | Texture
    };

	/// <summary>
	/// Gets the loaded resources.
	/// </summary>
	/// <returns>The loaded resources.</returns>
	/// <param name="flag">Flag types to search for.</param>
	/// <param name="trackMemory">If set to <c>true</c> memory usage information will be included.</param>
    public static string GetLoadedResources(ResourceTypeFlag flag, bool trackMemory)
    {
        StringBuilder output = new StringBuilder();
        output.Append("Loaded Resoruces:");

        // The mesh section is written when the mesh bit is set. For example, All (3) & Mesh (1)
        // gives 1.
        if ((flag & ResourceTypeFlag.Mesh) != 0)
        {
            output.Append("\n\tMeshes:");

            var meshArray = GetLoadedMeshs();
            foreach (var mesh in meshArray)
            {
                // Unnamed objects are skipped, so a section can end up with a header and no
                // entries.
                if (mesh.name == null || mesh.name == string.Empty)
                    continue;
                
                output.Append("\n\t\t").Append(mesh.name);
                if (trackMemory)
                {
                    // When memory tracking is on, the size from Profiler.GetRuntimeMemorySize is
                    // appended after the name.
                    output.Append(" :: ").Append(Profiler.GetRuntimeMemorySize(mesh)).Append("byes");
                }
            }
        }

        if ((flag & ResourceTypeFlag.Texture) != 0)
        {
            output.Append("\n\tTextures:");

            var textureArray = GetLoadedTextures();
            foreach (var texture in textureArray)
            {
                if (texture.name == null || texture.name == string.Empty)
                    continue;

                output.Append("\n\t\t").Append(texture.name);
                if (trackMemory)
                {
                    output.Append(" :: ").Append(Profiler.GetRuntimeMemorySize(texture)).Append("byes");
                }
            }
        }

        return output.ToString();
    }

	/// <summary>
	/// Gets the active resources.
	/// </summary>
	/// <returns>The active resources.</returns>
	/// <param name="flag">Flag types to search for</param>
    public static string GetActiveResources(ResourceTypeFlag flag)
    {
        StringBuilder output = new StringBuilder();
        output.Append("Active Resources:");

        // Unlike the loaded report, this report has no memory option and writes names only.
        if ((flag & ResourceTypeFlag.Mesh) != 0)
        {
            output.Append("\n\tMeshes:");

            var meshArray = GetActiveMeshes();
            foreach (var mesh in meshArray)
            {
                if (mesh.name == null || mesh.name == string.Empty)
                    continue;

                output.Append("\n\t\t").Append(mesh.name);
            }
        }

        if ((flag & ResourceTypeFlag.Texture) != 0)
        {
            output.Append("\n\tTextures:");

            var textureArray = GetActiveTextures();
            foreach (var texture in textureArray)
            {
                if (texture.name == null || texture.name == string.Empty)
                    continue;

                output.Append("\n\t\t").Append(texture.name);
            }
        }

        return output.ToString();
    }

    static Mesh[] GetLoadedMeshs()
    {
        // FindObjectsOfTypeAll also returns objects that are not part of the open scenes, such as
        // loaded assets and hidden objects.
        Mesh[] meshArray = Resources.FindObjectsOfTypeAll(typeof(Mesh)) as Mesh[];
        System.Array.Sort(meshArray, 
            (Mesh x, Mesh y) =>
            {
                // Both names are lowercased before the ordinal compare, so "Rock" and "rock" sort
                // together.
                return string.Compare(x.name.ToLower(), y.name.ToLower());
            }
        );
        return meshArray;
    }

    static Texture[] GetLoadedTextures()
    {
        Texture[] textureArray = Resources.FindObjectsOfTypeAll(typeof(Texture)) as Texture[];
        System.Array.Sort(textureArray,
            (Texture x, Texture y) =>
            {
                return string.Compare(x.name.ToLower(), y.name.ToLower());
            }
        );
        return textureArray;
    }

    static Mesh[] GetActiveMeshes()
    {
        // FindObjectsOfType returns fewer objects than FindObjectsOfTypeAll, because it leaves out
        // inactive and hidden ones.
        Mesh[] meshArray = UnityEngine.Object.FindObjectsOfType(typeof(Mesh)) as Mesh[];
        System.Array.Sort(meshArray,
            (Mesh x, Mesh y) =>
            {
                return string.Compare(x.name.ToLower(), y.name.ToLower());
            }
        );
        return meshArray;
    }

    static Texture[] GetActiveTextures()
    {
        Texture[] textureArray = UnityEngine.Object.FindObjectsOfType(typeof(Texture)) as Texture[];
        System.Array.Sort(textureArray,
            (Texture x, Texture y) =>
            {
                return string.Compare(x.name.ToLower(), y.name.ToLower());
            }
        );
        return textureArray;
    }
}
