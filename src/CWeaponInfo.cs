/// <summary>
/// A shot's settings: bullet life, speed, scale time, stun force and stun range.
/// </summary>
public class CWeaponInfo {
    public float bulletlife;
    public float bulletSpeed;
    public float bulletScaleTime;
    public float bulletStunForce;
    public float bulletStunRange;
}
