/*
 * Detects the ball entering this goal while play is on. It then stops play, slows the ball, plays
 * the net sound and tells each team, and halts the ball 1.7 seconds later.
 */
using UnityEngine;

public class NewGoalBox : MonoBehaviour {
    public AudioClip NetSound;

    // Use this for initialization
    void Start () {
    
    }
	
    // Update is called once per frame
    void Update () {
    
    }

    void OnTriggerEnter(Collider other) {        
        // The GameOn check counts a goal once, until something else turns play back on.
        if (other.gameObject.tag == "Ball" && CSceneSingleton<CSoccerPitch>.Instance.GameOn) {
            
            CSceneSingleton<CSoccerPitch>.Instance.GameOn = false;

            // Caps the ball speed at 4 so it settles in the net.
            CSceneSingleton<CSoccerBall>.Instance.rigidbody.velocity = Vector3.ClampMagnitude(CSceneSingleton<CSoccerBall>.Instance.rigidbody.velocity, 4f);

            CSingleton<CAudioMgr>.Instance.PlaySound(NetSound, string.Empty, false, false, false);

            // delay a while
            Invoke("Goal", 1.7f);

            foreach(CSoccerTeam team in CSceneSingleton<CSoccerPitch>.Instance._team) {
                // The goal's own tag goes with the message, so handlers can tell which goal was
                // scored.
                CSceneSingleton<CDispatcher>.Instance.Dispatch(this.gameObject, team.gameObject, (int)MessageType.Msg_Goal, 0, team.MessageHandler, this.tag, null);
            }            
        }
    }

    void OnTriggerStay(Collider other) {
    }

    void Goal() {
        CSceneSingleton<CSoccerBall>.Instance.rigidbody.velocity = Vector3.zero;
    }
}
