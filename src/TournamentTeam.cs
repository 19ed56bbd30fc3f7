/// <summary>
/// A class declared with no members.
/// </summary>
public class TournamentTeam {
}
