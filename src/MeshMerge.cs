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

        MeshFilter[] renderer = this.GetComponentsInChildren<MeshFilter>(true);

        // Every part uses the first child's material (the first filter is this object's own), so the
        // children are assumed to share one material.
        transform.GetComponent<MeshRenderer>().material = renderer[1].renderer.sharedMaterial;

        // One slot fewer than filters, because this object's own filter is skipped. If it is
        // missing from the array, the last write overflows.
        CombineInstance[] combine = new CombineInstance[renderer.Length - 1];
        int i = 0;
        int n = 0;
        while (i < renderer.Length) {

            if (filter != renderer[i]) {
                combine[n].mesh = renderer[i].sharedMesh;
                combine[n].transform = transform.worldToLocalMatrix * renderer[i].transform.localToWorldMatrix;
                n++;
            }
            // Every filter, including this object's, is disabled; line 664 turns this object back
            // on afterwards.
            renderer[i].gameObject.SetActive(false);

            i++;
        }

        filter.mesh.CombineMeshes(combine);
        transform.gameObject.SetActive(true);
        // The collider is given the combined mesh so physics matches the merged geometry.
        transform.gameObject.GetComponent<MeshCollider>().sharedMesh = transform.gameObject.GetComponent<MeshFilter>().mesh;
    }
}
