using TalsaVan;
using UnityEngine;

public class CBullet : MonoBehaviour {
    public CWeapon Weapon;
    public float Life;
    public float Speed;
    public float ScaleTime;
    public float StunForce = 1f;
    public float StunRange;
    public GameObject Target;
    public CFieldPlayer StunAttacker;
    public bool IsAttach;
    public CBolt Bolt;

    // Starts the shot's life; when it ends the bullet goes back to its pool with its prefab's stun
    // force, ready for the next shot.
    public void Resume() {
        Invoke("Finish", Life);
    }

    private void Finish() {
        StunForce = Weapon.Bullet.StunForce;
        this.Recycle();
    }

    public void Fire(Vector3 dir) {
        transform.rotation = Quaternion.FromToRotation(Vector3.forward, dir);
    }
}
