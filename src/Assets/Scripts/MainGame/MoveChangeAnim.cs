/*
 * Moves the fielders between the benches and their positions when the sides change. Awake saves
 * each fielder's local position, and Init, which must run before any move, gives the top-half
 * player bench 0 and the bottom-half player bench 1. MoveToBench sends the fielders to the
 * attacking player's bench, and after delay plus time Invoke calls OnArriveBench. That calls
 * MoveFromBench, which gives them the defending player's uniform and walks them back out 2 seconds
 * later. Both moves stop any running tween first.
 */
using UnityEngine;

/// <summary>
/// 攻守交代時の守備キャラの移動アニメーション
/// </summary>
public class MoveChangeAnim : SingletonCustom<MoveChangeAnim> {

	[SerializeField, Header("守備キャラ(守備位置に置く)")]
	private GameObject[] fielderObj = null;
	[SerializeField, Header("ベンチ位置(0:三塁側 1:一塁側)")]
	private Transform[] benchAnchor = null;
	[SerializeField, Header("UniformListManager")]
	private UniformListManager uniformListManager = null;

	private const float MOVE_TIME = 1f;			// ベンチから守備位置への移動時間
	private const float FROM_BENCH_DELAY = 2f;	// ベンチに戻ってから次の守備が出てくるまで

	private int[] benchNo = new int[2];			// プレイヤーごとのベンチ番号
	private Vector3[] defFielderPos = null;		// 守備位置

	private void Awake() {
		defFielderPos = new Vector3[fielderObj.Length];
		for(int i = 0; i < fielderObj.Length; i++) {
			defFielderPos[i] = fielderObj[i].transform.localPosition;
		}
	}

	/// <summary>
	/// プレイヤーごとのベンチ番号を返す
	/// </summary>
	/// <returns>ベンチ番号(プレイヤー順)</returns>
	public int[] GetBenchNo() {
		return benchNo;
	}

	/// <summary>
	/// 初期化(先攻は三塁側、後攻は一塁側のベンチ)
	/// </summary>
	public void Init() {
		MainGameManager mainGameManager = SingletonCustom<MainGameManager>.Instance;
		benchNo[mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.TOP)] = 0;
		benchNo[mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM)] = 1;
	}

	/// <summary>
	/// 守備側のベンチから守備位置へ移動させる
	/// </summary>
	/// <param name="_delay">遅延時間</param>
	public void MoveFromBench(float _delay) {
		int playerNo = SingletonCustom<MainGameManager>.Instance.GetNowDiffencePlayerNo();
		// The material comes from the defending player's uniform number saved in GameSaveData.
		Material material = uniformListManager.GetUniformMaterial(GameSaveData.GetSelectUniformNo(playerNo), false);
		for(int i = 0; i < fielderObj.Length; i++) {
			iTween.Stop(fielderObj[i]);
			fielderObj[i].GetComponent<Renderer>().material = material;
			// Snapped to the bench's world position; the tween back uses local coordinates
			// ("islocal"), matching the positions Awake saved.
			fielderObj[i].transform.position = benchAnchor[benchNo[playerNo]].position;
			iTween.MoveTo(fielderObj[i], iTween.Hash("position", defFielderPos[i], "delay", _delay, "time", MOVE_TIME, "islocal", true, "easetype", iTween.EaseType.linear));
		}
	}

	/// <summary>
	/// 守備を終えた側のベンチへ移動させ、次の守備側を出す
	/// </summary>
	/// <param name="_delay">遅延時間</param>
	/// <param name="_time">移動時間</param>
	public void MoveToBench(float _delay, float _time) {
		int playerNo = SingletonCustom<MainGameManager>.Instance.GetNowOffencePlayerNo();
		for(int i = 0; i < fielderObj.Length; i++) {
			iTween.Stop(fielderObj[i]);
			// Without "islocal" the target is a world position, matching the bench anchor's world
			// position.
			iTween.MoveTo(fielderObj[i], iTween.Hash("position", benchAnchor[benchNo[playerNo]].position, "delay", _delay, "time", _time, "easetype", iTween.EaseType.linear));
		}
		// Invoke fires on scaled time after delay plus time. For example, delay 0.5 and time 1
		// call OnArriveBench at 1.5 s, and the fielders reach their positions 2 s and 1 s later,
		// at 4.5 s.
		Invoke(nameof(OnArriveBench), _delay + _time);
	}

	/// <summary>
	/// ベンチに着いたら次の守備側を出す
	/// </summary>
	private void OnArriveBench() {
		MoveFromBench(FROM_BENCH_DELAY);
	}
}
