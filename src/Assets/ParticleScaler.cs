using UnityEngine;

/// <summary>
/// パーティクルの大きさをキャラクターの拡大率に合わせる
/// </summary>
public class ParticleScaler : MonoBehaviour
{
    /// <summary>
    /// 開始サイズに拡大率を掛ける
    /// </summary>
    /// <param name="_scale">拡大率</param>
    public void SetStartSize(float _scale)
    {
        ParticleSystem particle = GetComponent<ParticleSystem>();
        particle.startSize = particle.startSize * _scale;
    }
}
