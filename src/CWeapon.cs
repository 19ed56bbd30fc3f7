/*
 * Fires one weapon. Init and Start prepare object pools for the bullet and the optional muzzle
 * effect. Fire spawns a pooled bullet, configures it from a CWeaponInfo and the shooting player,
 * and launches it. Reset supplies editor defaults for attack angle and range.
 */
using TalsaVan;
using UnityEngine;

public class CWeapon : MonoBehaviour {
    public string Name;

    public string AnimationName;

    public WeaponTypeEnum WeaponType;

    public FireType AnimationType;

    private CObjectPool BulletPool;

    public CBullet Bullet;

    public float AttackAngle;

    public float Delay;

    public float Range;

    public float FireAngle;

    public float YAngle;

    public float FireIntervalEven;

    public float FireIntervalOdd;

    public int FireMP;

    public int AIFireMP;

    public float FireSpacing;

    public bool FireSpacingFixed;

    public float TargetDistance;

    public CParticleObject FxFirePrefab;

    public bool AutoTarget;

    // Use this for initialization
    public void Init() {
        ObjectPoolExtensions.CreatePool<CBullet>(Bullet, 5);
    }

    void Start() {        
        if (FxFirePrefab != null) {
            ObjectPoolExtensions.CreatePool<CParticleObject>(FxFirePrefab, 3);
        }
    }

    void Reset() {
        AttackAngle = 5f;
        Range = 6f;
    }

    /// <summary>
    /// The transform parameter hides the component's own transform; the muzzle effect, attachment
    /// and rotation below all use the passed-in one.
    /// </summary>
    public void Fire(CFieldPlayer owner, Vector3 pos, Vector3 dir, float attackPower, string tag, Transform transform, GameObject targetObject, CWeaponInfo info) {
        if (FxFirePrefab != null) {
            CParticleObject obj = FxFirePrefab.Spawn<CParticleObject>(transform.position);
            obj.Play();
            obj.ReserveRecycle();
        }

        CBullet bullet = Bullet.Spawn<CBullet>(pos);
        GameObject g = bullet.gameObject;
        if (null == g)
            return;
        g.tag = tag;
        g.transform.FindChild("Mesh").tag = tag;
        // The bullet and its Mesh child take the shooter's tag, and the bullet moves to the Bullet
        // layer.
        g.layer = LayerMask.NameToLayer("Bullet");
        if (bullet) {
            bullet.Weapon = this;
            bullet.Life = info.bulletlife;
            bullet.Speed = info.bulletSpeed;
            bullet.ScaleTime = info.bulletScaleTime;

            // Multiplies the prefab's stun force: a bullet goes back to its pool with that force
            // again (CBullet), so it does not build up on a reused bullet.
            bullet.StunForce *= info.bulletStunForce;
            bullet.StunRange = info.bulletStunRange;

            bullet.Target = targetObject;
            bullet.StunAttacker = owner;
            bullet.Resume();
            if (!g.rigidbody.isKinematic) {
                // Speed scales from half to full with attackPower: speed 10 at power 0.6 gives 10
                // * (0.5 + 0.3) = 8 along dir. A kinematic body gets no velocity here.
                g.rigidbody.velocity = (0.5f + 0.5f * attackPower) * bullet.Speed * dir;
            }
            bullet.Fire(dir);


            if (bullet.IsAttach) {
                // An attached bullet follows the given transform and is turned by the rotation
                // from that transform's forward to dir.
                g.transform.parent = transform;
                g.transform.rotation = Quaternion.FromToRotation(transform.forward, dir) * transform.rotation;
            }
        }

        // A bolt on the bullet is linked from the owner's BulletPosition to the bullet, with its
        // collision object cleared.
        if (bullet.Bolt) {
            bullet.Bolt.StartObject = owner.BulletPosition;
            bullet.Bolt.TargetObject = g;
            bullet.Bolt.CollisionObject = null;
        }
    }
}
