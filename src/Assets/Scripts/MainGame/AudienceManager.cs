/*
 * Switches the crowd figures between standing still and bouncing with iTween. Each call first
 * stops the figure's tween and puts it back at local y 0, so choosing NORMAL leaves everyone still
 * on the ground.
 */
using UnityEngine;

/// <summary>
/// 観客マネージャー
/// </summary>
public class AudienceManager : SingletonCustom<AudienceManager> {

	/// <summary>
	/// 観客のアニメーションタイプ
	/// </summary>
	public enum AnimType : int {
		NORMAL = 0,		// 普段
		EXCITE = 1,		// 盛り上がり(跳ねる)
	}

	[SerializeField, Header("観客")]
	private GameObject[] peopleObj = null;

	/// <summary>
	/// 観客のアニメーションを変える
	/// </summary>
	/// <param name="_type">アニメーションタイプ</param>
	public void ChangePeopleAnim(AnimType _type) {
		for(int i = 0; i < peopleObj.Length; i++) {
			iTween.Stop(peopleObj[i]);
			peopleObj[i].transform.SetLocalPositionY(0f);
			if(_type == AnimType.EXCITE) {
				// Each figure gets its own height and duration so the crowd does not bounce in
				// step, and pingPong keeps it looping until the next call stops it.
				iTween.MoveTo(peopleObj[i], iTween.Hash("y", Random.Range(0.2f, 0.3f), "time", Random.Range(0.2f, 0.25f), "islocal", true, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong));
			}
		}
	}
}
