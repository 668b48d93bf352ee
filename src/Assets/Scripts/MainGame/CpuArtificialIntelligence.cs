using UnityEngine;

/// <summary>
/// CPUの思考
/// </summary>
public class CpuArtificialIntelligence : SingletonCustom<CpuArtificialIntelligence> {

	private const int CPU_PLAYER_NO = 1;											// CPUが受け持つプレイヤー
	private bool isCpu = false;														// CPUが動かすか
	private GameDataParams.AiStrength aiStrength = GameDataParams.AiStrength.COMMON;	// 強さ
	private GameDataParams.AiTacticsType aiTacticsType = GameDataParams.AiTacticsType.BALANCE;	// 戦法

	/// <summary>
	/// 初期化(CPU対戦か、強さ、戦法をセーブデータから読む)
	/// </summary>
	public void Init() {
		isCpu = GameSaveData.IsVsCpu();
		aiStrength = GameSaveData.GetCpuStrength();
		aiTacticsType = GameSaveData.GetCpuTacticsType();
		if(isCpu) {
			Debug.Log(string.Format("CPU {0}P 強さ:{1} 戦法:{2}", CPU_PLAYER_NO + 1, aiStrength, aiTacticsType));
		}
	}
}
