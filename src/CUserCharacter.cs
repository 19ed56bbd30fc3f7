/// <summary>
/// An owned character and its four upgrade levels. It counts as fully upgraded only when all four
/// equal MAX_UPGRADE, which is five.
/// </summary>
public class CUserCharacter {
    public const int MAX_UPGRADE = 5;

    public string name;
    public int Head;
    public int Glove;
    public int Body;
    public int Foot;

    public bool IsFullUpgrade() {
        return Head == MAX_UPGRADE && Glove == MAX_UPGRADE && Body == MAX_UPGRADE && Foot == MAX_UPGRADE;
    }
}
