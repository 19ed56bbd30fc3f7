/// <summary>
/// One character line of the game data, holding the nation code it names.
/// </summary>
public class CCharacterData {
    public string code;
}
