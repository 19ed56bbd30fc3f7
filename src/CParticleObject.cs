using TalsaVan;
using UnityEngine;

public class CParticleObject : MonoBehaviour {
    public float Duration = 1f;

    public bool IsPlaying;

    public void Play() {
        IsPlaying = true;
    }

    // Back to its pool once it has played.
    public void ReserveRecycle() {
        Invoke("Finish", Duration);
    }

    private void Finish() {
        IsPlaying = false;
        this.Recycle();
    }
}
