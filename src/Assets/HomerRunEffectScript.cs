/*
 * Slides each text particle system 900 local units left when the effect starts, each over 0.15 s,
 * with starts staggered 0.075 s by index.
 */
using UnityEngine;

/// <summary>
/// ホームラン演出.
/// </summary>
public class HomerRunEffectScript : MonoBehaviour {

    [SerializeField, Header("各文字")]
    private ParticleSystem[] textEffect;

    // Use this for initialization.
    void Start () {
        for (int i = 0; i < textEffect.Length; i++) {
            iTween.MoveTo(textEffect[i].gameObject, iTween.Hash("x", textEffect[i].transform.localPosition.x - 900f, "delay", i * 0.075f, "time", 0.15f, "islocal", true, "easetype", iTween.EaseType.linear));
        }
    }

}
