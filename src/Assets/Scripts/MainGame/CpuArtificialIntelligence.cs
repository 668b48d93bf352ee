/*
 * Init only logs the CPU's saved strength and tactics, and only in a match against the CPU, where
 * the CPU is player 1, shown as 2P.
 */
using UnityEngine;

/// <summary>
/// CPUの思考
/// </summary>
public class CpuArtificialIntelligence : SingletonCustom<CpuArtificialIntelligence> {

	private const int CPU_PLAYER_NO = 1;	// CPUが受け持つプレイヤー

	/// <summary>
	/// 初期化(CPU対戦なら強さ、戦法をセーブデータから読む)
	/// </summary>
	public void Init() {
		if(GameSaveData.IsVsCpu()) {
			Debug.Log(string.Format("CPU {0}P 強さ:{1} 戦法:{2}", CPU_PLAYER_NO + 1, GameSaveData.GetCpuStrength(), GameSaveData.GetCpuTacticsType()));
		}
	}
}
