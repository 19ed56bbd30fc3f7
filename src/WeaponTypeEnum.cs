/// <summary>
/// An enum declared with no members; its default value is zero.
/// </summary>
public enum WeaponTypeEnum {
}
