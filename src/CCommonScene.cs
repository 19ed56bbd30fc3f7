/*
 * A base for scene behaviours whose Start and Update do nothing unless overridden.
 */
using UnityEngine;

public class CCommonScene : MonoBehaviour {
    protected virtual void Start() {
    }

    protected virtual void Update() {
    }
}
