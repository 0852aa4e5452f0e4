/*
 * The whole OBJ file is read at once, and only v positions and f faces are kept, so normals,
 * texture coordinates, groups and materials are dropped. After one yielded frame the mesh is
 * built, with normals and bounds recalculated, and put on a new GameObject with a MeshFilter and a
 * MeshRenderer. That object then goes to onLoaded, so the method has to run as a coroutine for the
 * callback to happen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// OBJ模型加载: reads an OBJ file's vertices and faces into a GameObject with a mesh, then hands it on.
/// </summary>
public static class OBJLoader
{
    public static IEnumerator LoadOBJFile(string path, Action<GameObject> onLoaded)
    {
        var vertices = new List<Vector3>();
        var triangles = new List<int>();
        foreach (var line in File.ReadAllLines(path))
        {
            var parts = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) continue;
            if (parts[0] == "v")
            {
                vertices.Add(new Vector3(ParseFloat(parts[1]), ParseFloat(parts[2]), ParseFloat(parts[3])));
            }
            else if (parts[0] == "f")
            {
                // A polygon becomes a fan of triangles; indices count from 1, negative ones from the end.
                var face = new List<int>();
                for (int i = 1; i < parts.Length; i++)
                {
                    // Only the vertex index before the first slash counts: "5/2/3" gives 5. A
                    // token that is not a number makes int.Parse throw.
                    int index = int.Parse(parts[i].Split('/')[0], CultureInfo.InvariantCulture);
                    // With 8 vertices read so far, -1 gives 7 (the last vertex) and 3 gives 2.
                    face.Add(index < 0 ? vertices.Count + index : index - 1);
                }
                // A quad a b c d becomes (a,b,c) and (a,c,d); a face with fewer than three indices
                // adds nothing.
                for (int i = 1; i + 1 < face.Count; i++)
                {
                    triangles.AddRange(new[] { face[0], face[i], face[i + 1] });
                }
            }
        }
        // All parsing happens before this yield; only the mesh building waits for the next frame.
        yield return null;
        var mesh = new Mesh();
        mesh.name = Path.GetFileNameWithoutExtension(path);
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        var model = new GameObject(mesh.name);
        model.AddComponent<MeshFilter>().mesh = mesh;
        model.AddComponent<MeshRenderer>();
        onLoaded(model);
    }

    /// <summary>
    /// With the invariant culture, "1.5" parses the same whatever the device locale.
    /// </summary>
    private static float ParseFloat(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
