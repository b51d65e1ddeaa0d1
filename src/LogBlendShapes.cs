/*
 * Writes one "name,weight" line per blend shape of the first SkinnedMeshRenderer on this object or
 * its children to path, relative to the working directory. It echoes the content to the console,
 * or logs the error if the write fails.
 */
using System.IO;
using UnityEngine;

public class LogBlendShapes : MonoBehaviour
{
    public string path = "BlendShapes.txt";
    public void LogToFilename()
    {


        var smr = GetComponentInChildren<SkinnedMeshRenderer>();

        int blendShapeCount = smr.sharedMesh.blendShapeCount;

        string content = "";

        for (int i = 0; i < blendShapeCount; i++)
        {
            content += $"{smr.sharedMesh.GetBlendShapeName(i)},{smr.GetBlendShapeWeight(i)}\r\n";
        }

        try
        {
            File.WriteAllText(path, content);
            Debug.Log($"File '{path}' written:\n{content}");
        }
        catch (System.Exception e)
        {
            Debug.LogError($"Unable to write '{path}': {e}");
        }
    }
}
