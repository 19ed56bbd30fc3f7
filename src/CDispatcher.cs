using System.Collections;
using UnityEngine;

public class CDispatcher : CSceneSingleton<CDispatcher> {
    public delegate void Handler(int message, object extraInfo, object extraInfo2);

    // Hands the message to the handler after delay seconds; with no delay, at once.
    public void Dispatch(GameObject sender, GameObject receiver, int message, float delay, Handler handler, object extraInfo, object extraInfo2) {
        StartCoroutine(deliver(delay, () => handler(message, extraInfo, extraInfo2)));
    }

    private IEnumerator deliver(float delay, System.Action send) {
        if (0f < delay)
            yield return new WaitForSeconds(delay);
        send();
    }
}
