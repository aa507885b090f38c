/*
 * Merges the meshes of all child MeshFilters into one new mesh on this object and deactivates
 * those children.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class Nails : MonoBehaviour
{

    void Start()
    {
        // Entry 0 is this object's own filter, so the loops start at index 1.
        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();

        CombineInstance[] combine = new CombineInstance[meshFilters.Length - 1];

        for (int i = 0; i < meshFilters.Length - 1; i++)
        {
            combine[i].mesh = meshFilters[i + 1].sharedMesh;
            // Maps each child's world placement into this object's local space.
            combine[i].transform = transform.worldToLocalMatrix * meshFilters[i + 1].transform.localToWorldMatrix;
            meshFilters[i + 1].gameObject.SetActive(false);
        }
        transform.GetComponent<MeshFilter>().mesh = new Mesh();
        transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
    }

}
