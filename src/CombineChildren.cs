using UnityEngine;
using System.Collections;
using System; 
 
/// <summary>
/// Groups meshes by material. Each submesh index is clamped, so extra materials reuse the last
/// submesh.
/// </summary>
[AddComponentMenu("Mesh/Combine Children")] 
public class CombineChildren : MonoBehaviour {
    /// This script combines child meshes into a single mesh.  
    /// Meshes are only combined if the meshes defined in the children share the same material.  
    /// Use this script as an optimaztion to decrease your draw calls.  
    /// The child renderers are disabled and replaced by a combined MeshFilter and MeshRenderer.  
 
  void Start () {
    MeshFilter[] filters = GetComponentsInChildren<MeshFilter>(); 
    Matrix4x4 myTransform = transform.worldToLocalMatrix; 
    Hashtable materialToMesh = new Hashtable(); 
    for (int i = 0; i < filters.Length; i++) { 
        MeshFilter filter = (MeshFilter)filters[i]; 
        Renderer curRenderer = filters[i].renderer;
        MeshCombineUtility.MeshInstance instance = new MeshCombineUtility.MeshInstance (); 
        instance.mesh = filter.sharedMesh; 
        if (curRenderer != null && curRenderer.enabled && instance.mesh != null) { 
            // Vertices are taken into this object's local space, because the combined mesh lives
            // under this transform.
            instance.transform = myTransform * filter.transform.localToWorldMatrix; 
 
            Material[] materials = curRenderer.sharedMaterials; 
            for (int m=0;m<materials.Length;m++) { 
                instance.subMeshIndex = System.Math.Min(m, instance.mesh.subMeshCount - 1); 
 
                ArrayList objects = (ArrayList)materialToMesh[materials[m]]; 
                if (objects != null) { 
                    objects.Add(instance); 
                } 
                else { 
                    objects = new ArrayList (); 
                    objects.Add(instance); 
                    materialToMesh.Add(materials[m], objects); 
                } 
            } 
 
            // Only enabled renderers with a mesh are combined and then hidden. Disabled ones are
            // left untouched.
            curRenderer.enabled = false;
        } 
    } 
 
    foreach (DictionaryEntry de in materialToMesh) { 
        ArrayList elements = (ArrayList)de.Value; 
        MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance)); 
 
        // We have a maximum of one material, so just attach the mesh to our own game object 
        if (materialToMesh.Count == 1) { 
            // Make sure we have a mesh filter & renderer 
            if (GetComponent(typeof(MeshFilter)) == null)                  
                gameObject.AddComponent(typeof(MeshFilter)); 
                  
            if (!GetComponent("MeshRenderer")) 
                gameObject.AddComponent("MeshRenderer"); 
 
            MeshFilter filter = (MeshFilter)GetComponent(typeof(MeshFilter)); 
            filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips); 
            renderer.material = (Material)de.Key; 
            renderer.enabled = true; 
        } 
        // We have multiple materials to take care of, build one mesh / gameobject for each material  
        // and parent it to this object 
        else  
        { 
            // With several materials, a child per material at an identity local transform keeps
            // the combined vertices in place.
            GameObject go = new GameObject ("Combined mesh");
            go.transform.parent = transform;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
            go.transform.localPosition = Vector3.zero;
            go.AddComponent(typeof(MeshFilter));
            go.AddComponent("MeshRenderer");
            go.renderer.material = (Material)de.Key; 
            MeshFilter filter = (MeshFilter)go.GetComponent(typeof(MeshFilter));
            filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
        } 
    } 
  } 
 
  public bool generateTriangleStrips = true; 
}
