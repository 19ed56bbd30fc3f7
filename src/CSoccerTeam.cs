using UnityEngine;

public class CSoccerTeam : MonoBehaviour {
    // The two sides; the value is the team index of the stats.
    public enum SoccerColor {
        Red = 0,
        Blue = 1
    }

    public SoccerColor Color;

    public int Score;

    // On Msg_Goal the extra info is the tag of the goal box, the side whose net it is: the other
    // side scores.
    public void MessageHandler(int message, object extraInfo, object extraInfo2) {
        if (message == (int)MessageType.Msg_Goal && (string)extraInfo != Color.ToString())
            Score++;
    }
}
