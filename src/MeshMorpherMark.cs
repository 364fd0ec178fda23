using System;

/// <summary>
/// class that holds information about when and which meshes to morph during a certain time range
/// </summary>
[Serializable]
public class MeshMorpherMark : TweenMark
{
    /// <summary>
    /// The index of the starting mesh
    /// </summary>
    public int startMesh;

    /// <summary>
    /// The index of the ending mesh
    /// </summary>
    public int endMesh;
}
