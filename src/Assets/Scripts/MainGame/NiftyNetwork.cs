using UnityEngine;
using System.Collections;
using NiftyServer;

/// <summary>
/// ランキングサーバー(ニフティクラウド)との通信
/// </summary>
public class NiftyNetwork : SingletonCustom<NiftyNetwork> {

	/// <summary>
	/// 対戦結果
	/// </summary>
	public enum BATTLE_RESULT {
		WIN,
		LOSE,
		DRAW,
	}

	/// <summary>
	/// 通信結果
	/// </summary>
	public enum RESULT {
		TRUE,
		FALSE,
	}

	/// <summary>
	/// コールバックに渡すデータ
	/// </summary>
	public class ReturnData {
		public RESULT result = RESULT.FALSE;
	}

	/// <summary>
	/// 通信完了時のコールバック
	/// </summary>
	public delegate void CallBackData(ReturnData _data);

	/// <summary>
	/// 対戦結果を送信する(完了は次フレーム以降にコールバック)
	/// </summary>
	/// <param name="_result">自分から見た対戦結果</param>
	/// <param name="_homerunNum">自分のホームラン数</param>
	/// <param name="_hitNum">自分のヒット数</param>
	/// <param name="_struckOutNum">自分の三振数</param>
	/// <param name="_rivalHomerunNum">相手のホームラン数</param>
	/// <param name="_rivalHitNum">相手のヒット数</param>
	/// <param name="_rivalStruckOutNum">相手の三振数</param>
	/// <param name="_callBack">完了時のコールバック</param>
	public void CallBattleResult(BATTLE_RESULT _result, int _homerunNum, int _hitNum, int _struckOutNum, int _rivalHomerunNum, int _rivalHitNum, int _rivalStruckOutNum, CallBackData _callBack) {
		BattleRecord record = new BattleRecord {
			Result = _result.ToString(),
			HomerunNum = _homerunNum, HitNum = _hitNum, StruckOutNum = _struckOutNum,
			RivalHomerunNum = _rivalHomerunNum, RivalHitNum = _rivalHitNum, RivalStruckOutNum = _rivalStruckOutNum,
		};
		StartCoroutine(SendBattleResult(record, _callBack));
	}

	/// <summary>
	/// 通信待ちの後に送信してコールバックを呼ぶ
	/// </summary>
	private IEnumerator SendBattleResult(BattleRecord _record, CallBackData _callBack) {
		yield return null;
		ReturnData data = new ReturnData();
		data.result = RankingServer.Send(_record) ? RESULT.TRUE : RESULT.FALSE;
		if(_callBack != null) {
			_callBack(data);
		}
	}
}
