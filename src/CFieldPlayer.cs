/*
 * A field player component holding a reference to its BulletPosition GameObject.
 */
using UnityEngine;

public class CFieldPlayer : MonoBehaviour {
    public GameObject BulletPosition;
}
