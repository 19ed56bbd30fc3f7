/// <summary>
/// The scene's pitch, holding the GameOn flag and the array of teams.
/// </summary>
public class CSoccerPitch : CSceneSingleton<CSoccerPitch> {
    public bool GameOn;

    public CSoccerTeam[] _team;
}
