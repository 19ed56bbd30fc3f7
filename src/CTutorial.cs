/*
 * Holds one tutorial step: a Layer or Focus type, a key and a duration.
 */
using UnityEngine;

public enum TutorialType {
    Layer=0,
    Focus
}

public class CTutorial
{
	
	public TutorialType type;
	public string key;
	public float duration;

	public CTutorial(TutorialType type1,string key1, float duration1) {
        type = type1;
        key = key1;
        duration = duration1;
    }
}
