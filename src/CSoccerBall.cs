// The ball; its object holds the Rigidbody.
public class CSoccerBall : CSceneSingleton<CSoccerBall> {
}
