// Ordered: a league cleared is 2 and up, every league cleared last.
public enum CArcadeClearType {
    NONE = 0,
    STAGE,
    LEAGE,
    ALL_LEAGE
}
