/*
 * Shows teammates running to a base runner and bouncing there. Start records each character's
 * local position, hides it and caches the Renderer on its child named Object. MoveChara picks the
 * runner on the first occupied base from 1 to 3, dresses every character in the bottom-inning
 * player's uniform and tweens it to that runner plus its own offset; OnCompleteMove then switches
 * from a mesh bob to a whole-body bob. Update keeps active characters facing the runner, and
 * HideChara stops and hides them.
 */
using UnityEngine;
using System.Collections;

public class WalkOffTeammateChara : SingletonCustom<WalkOffTeammateChara> 
{
	[SerializeField, Header("キャラオブジェクト")]
	private GameObject[] charaObj = null;

	[SerializeField, Header("MainGameManager")]
	private MainGameManager mainGameManager = null;
	
	[SerializeField, Header("UniformListManager")]
	private UniformListManager uniformListManager = null;

	private Vector3 targetPos = Vector3.zero;

	private Vector3[] defCharaPos = null;

	private int charaNum = 0;

	[SerializeField, Header("移動位置オフセット")]
	private Vector3[] targetPosOffset = null;

	private Renderer[] charaMesh = null;

	private void Start()
	{
		defCharaPos = new Vector3[charaObj.Length];
		charaMesh = new Renderer[charaObj.Length];

		for (int i = 0; i < charaObj.Length; ++i)
		{
			defCharaPos[i] = charaObj[i].transform.localPosition;
			charaObj[i].SetActive(false);
			charaMesh[i] = charaObj[i].transform.Find("Object").GetComponent<Renderer>();
		}
	}

	private void Update()
	{
		for (int i = 0; i < charaObj.Length; ++i)
		{
			if (charaObj[i].activeSelf)
			{
				charaObj[i].transform.LookAt(targetPos);
				// Zeroing x and z keeps only the yaw, so characters turn toward the target without
				// tilting.
				charaObj[i].transform.SetLocalEulerAnglesX(0);
				charaObj[i].transform.SetLocalEulerAnglesZ(0);
			}
		}
	}

	public void MoveChara()
	{
		Vector3 _pointPos = Vector3.zero;

		for (int i = 1; i < 4; ++i)
		{
			if (SingletonCustom<RunnerManager>.Instance.IsOnBaseRunner(i))
			{
				// Only the first occupied base is used; with none, _pointPos stays at the origin.
				_pointPos = SingletonCustom<RunnerManager>.Instance.GetCharaPos(SingletonCustom<RunnerManager>.Instance.GetOnBaseCharaNo(i));
				iTween.MoveTo(SingletonCustom<RunnerManager>.Instance.GetCharaObj(SingletonCustom<RunnerManager>.Instance.GetOnBaseCharaNo(i)), iTween.Hash("y",SingletonCustom<RunnerManager>.Instance.GetCharaObj(SingletonCustom<RunnerManager>.Instance.GetOnBaseCharaNo(i)).transform.localPosition.y + 0.1f, "time", 0.3f,"easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong, "islocal", true));
				break;
			}
		}

		for (int i = 0; i < charaObj.Length; ++i)
		{
			charaObj[i].SetActive(true);
			charaMesh[i].material = this.uniformListManager.GetUniformMaterial(GameSaveData.GetSelectUniformNo(this.mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM)), true);

			foreach(Transform _item in charaObj[i].transform)
			{
				// Every direct child must have a Renderer, since its material is set without a
				// check.
				_item.GetComponent<Renderer>().material = this.uniformListManager.GetUniformMaterial(GameSaveData.GetSelectUniformNo(this.mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM)), true);
			}

			// When the bench number for that player is 0 the stored x is mirrored, starting the
			// characters on the other side.
			if (SingletonCustom<MoveChangeAnim>.Instance.GetBenchNo()[mainGameManager.GetInningTypePlayerNo(MainGameManager.InningType.BOTTOM)] == 0)
			{
				charaObj[i].transform.SetLocalPositionX(defCharaPos[i].x * -1);
			}
			else
			{
				charaObj[i].transform.SetLocalPositionX(defCharaPos[i].x);				
			}

			charaObj[i].SetActive(true);

			targetPos = _pointPos; 

			Hashtable _param = new Hashtable();
			// Key 0 carries the character index to OnCompleteMove; targetPosOffset needs an entry
			// for each character.
			_param.Add(0,i);
			iTween.MoveTo(charaObj[i], iTween.Hash("x", _pointPos.x + targetPosOffset[i].x, "z", _pointPos.z + targetPosOffset[i].z, "time", Random.Range(1.0f, 1.5f), "easetype", iTween.EaseType.linear, "oncomplete", "OnCompleteMove", "oncompleteparams", _param, "oncompletetarget", gameObject));
			iTween.MoveTo(charaMesh[i].gameObject, iTween.Hash("y", charaMesh[i].transform.localPosition.y + 0.1f, "time", 0.1f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong , "islocal", true));
		}
	}

	private void OnCompleteMove(Hashtable _param)
	{
		int i = (int)_param[0];
		// The looping mesh bob is stopped and its y reset to 0, then the whole character bobs 0.1
		// up and down every 0.2 s.
		iTween.Stop(charaMesh[i].gameObject);
		charaMesh[i].transform.SetLocalPositionY(0);
		iTween.MoveTo(charaObj[i].gameObject, iTween.Hash("y", charaObj[i].transform.localPosition.y + 0.1f, "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad, "looptype", iTween.LoopType.pingPong, "islocal", true));
	}

	public void HideChara()
	{
		for(int i = 0; i < charaObj.Length; ++i)
		{
			// Only the root tweens are stopped here; the root y is reset to 0 before hiding.
			iTween.Stop(charaObj[i]);
			charaObj[i].transform.SetLocalPositionY(0);
			charaObj[i].SetActive(false);
		}
	}
}
