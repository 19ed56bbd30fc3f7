using UnityEngine;

public class MeshMerge : MonoBehaviour {

    // Use this for initialization
    void Start() {
        Merge();
    }

    // Update is called once per frame
    void Update() {
    
    }

    public void Merge() {

        MeshFilter filter = transform.GetComponent<MeshFilter>();

        // Clears this object's own mesh before combining, since GetComponentsInChildren also
        // returns this object's filter.
        filter.mesh.Clear();

        MeshFilter[] filters = this.GetComponentsInChildren<MeshFilter>(true);

        // Every part uses the first child's material (the first filter is this object's own), so the
        // children are assumed to share one material.
        transform.GetComponent<MeshRenderer>().material = filters[1].renderer.sharedMaterial;

        // One slot fewer than filters, because this object's own filter is skipped. If it is
        // missing from the array, the last write overflows.
        CombineInstance[] combine = new CombineInstance[filters.Length - 1];
        int i = 0;
        int n = 0;
        while (i < filters.Length) {

            if (filter != filters[i]) {
                combine[n].mesh = filters[i].sharedMesh;
                combine[n].transform = transform.worldToLocalMatrix * filters[i].transform.localToWorldMatrix;
                n++;
            }
            // Every filter, including this object's, is disabled; this object is turned back on
            // once the meshes are combined.
            filters[i].gameObject.SetActive(false);

            i++;
        }

        filter.mesh.CombineMeshes(combine);
        transform.gameObject.SetActive(true);
        // The collider is given the combined mesh so physics matches the merged geometry.
        transform.gameObject.GetComponent<MeshCollider>().sharedMesh = transform.gameObject.GetComponent<MeshFilter>().mesh;
    }
}
