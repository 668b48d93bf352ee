/*
 * Runs a train back and forth along local z between -6 and 6 at random intervals. Start puts it at
 * a random end and waits 5 to 10 whole seconds; Update then moves it across, parks it at a new
 * random end and waits 10 to 20 seconds. Each departure starts an iTween jitter, a sound two
 * seconds later, and a material choice.
 */
using UnityEngine;

public class TrainScript : MonoBehaviour 
{
	[SerializeField, Header("電車のオブジェクト")]
	private GameObject trainObj = null;

	[SerializeField, Header("電車メッシュ")]
	private MeshRenderer[] trainMesh = new MeshRenderer[2];

	[SerializeField, Header("電車マテリアル")]
	private Material[] trainMaterial = new Material[2];

	//電車の位置
	private Vector3 trainPos = Vector3.zero;
	//電車の初期座標
	private float[] initPos = new float[2];
	//電車が移動中かどうか
	private bool isMoveTrain = false;
	//電車が出るまでの時間
	private float intervalCount = 0.0f;
	//電車が出るまでの間隔
	private int intervalTime = 0;
	//電車の向き
	Dir dirType;
	//定数定義
	private enum Dir
	{
		LEFT,
		RIGHT,
	}
	//電車速度
	private const float TRAIN_SPEED = 1.0f;
	//前回が色違いの電車だったかどうか
	private bool isChangeColor = false;

	//--------------------------------------------------
	// 始動.
	//--------------------------------------------------
	private void Start()
	{
		// Indexed by Dir: LEFT starts at -6 and moves toward +z, RIGHT starts at 6 and moves
		// toward -z.
		initPos[(int)Dir.LEFT] = -6f;
		initPos[(int)Dir.RIGHT] = 6f;

		int _dirType = Random.Range(0, 2);
		transform.SetLocalPositionZ(initPos[_dirType]);
		trainPos = transform.localPosition;
		intervalTime = Random.Range(5, 11);
		dirType = (Dir)_dirType;
	}

	//--------------------------------------------------
	// 更新
	//--------------------------------------------------
	private void Update()
	{
		if (isMoveTrain) 
		{
			trainPos = transform.localPosition;
			if(dirType == Dir.LEFT)
			{
				trainPos.z += TRAIN_SPEED * Time.deltaTime;
			}
			else
			{
				trainPos.z -= TRAIN_SPEED * Time.deltaTime;
			}
			transform.localPosition = trainPos;

			// At 1 unit per second the 12-unit run takes about 12 seconds before the train is
			// reset.
			if(transform.localPosition.z >= initPos[(int)Dir.RIGHT] && dirType == Dir.LEFT
			|| transform.localPosition.z <= initPos[(int)Dir.LEFT]  && dirType == Dir.RIGHT) 
			{
				dirType = (Dir)Random.Range(0, 2);
				isMoveTrain = false;
				transform.SetLocalPositionZ(initPos[(int)dirType]);
				intervalTime = Random.Range(10, 21);
				//ぼやけてるのを制御するために位置を戻す処理を入れる.
				iTween.Stop(trainObj);
				trainObj.transform.SetLocalPositionY(0);
				trainObj.transform.SetLocalPositionX(0);
			}
		}
		else 
		{
			intervalCount += Time.deltaTime;

		if (intervalCount >= intervalTime) 
		{
			isMoveTrain = true;
			intervalCount = 0;
			Invoke("DelaySE",2.0f);

			//ぼやけてるのを制御するためアニメーションを入れる.
			iTween.MoveTo(trainObj, iTween.Hash("y", 0.006f, "time", 0.1f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));
			iTween.MoveAdd(trainObj, iTween.Hash("x", 0.006f, "time", 0.12f, "islocal", true, "looptype", iTween.LoopType.pingPong, "easetype", iTween.EaseType.linear));

			// Material 1 is picked on about 10 of 100 rolls, but never for two trains in a row.
			int _randType = Random.Range(0,100) >= 10 ? 0 : 1;
			if(isChangeColor && _randType == 1)
			{
				_randType = 0;
			}
			
			for (int i = 0; i < trainMesh.Length; i++)
			{
				trainMesh[i].material = trainMaterial[_randType];
			}

			isChangeColor = _randType == 0 ? false : true;
		}
	}
}
	//--------------------------------------------------
	// 遅延で鳴らすSE.
	//--------------------------------------------------
	private void DelaySE()
	{
		// Called by name through Invoke from Update, two seconds after a train sets off.
		SingletonCustom<AudioManager>.Instance.SePlay(AudioManager.SE_INDEX.TRAIN, false, 0.0f, 1, 1, 0.0f);
	}
}
