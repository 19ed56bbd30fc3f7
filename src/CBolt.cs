using UnityEngine;

// A bolt drawn from StartObject to TargetObject, or to CollisionObject once it hits.
public class CBolt : MonoBehaviour {
    public GameObject StartObject;
    public GameObject TargetObject;
    public GameObject CollisionObject;
}
