// Stand-in for the iTween animation kit: PunchScale only. The punch is plain: the scale jumps by
// the amount and, once the time has passed on the stand-in's clock, is back where it started.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    public static void PunchScale(GameObject target, Vector3 amount, float time) {
        iTween tween = target.AddComponent<iTween>();
        Vector3 start = target.transform.localScale;
        target.transform.localScale = start + amount;
        tween.StartCoroutine(tween.Settle(start, time));
    }

    private IEnumerator Settle(Vector3 start, float time) {
        yield return new WaitForSeconds(time);
        transform.localScale = start;
    }
}
