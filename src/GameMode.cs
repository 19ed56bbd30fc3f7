/// <summary>
/// The game modes. ArcadeMode, the only one declared, is the default value zero.
/// </summary>
public enum GameMode {
    ArcadeMode
}
