/*
 * Plays a reaction animation when a click or tap ray hits this object, then returns it to a
 * looping idle clip. Timer keeps named countdowns in a hashtable, which Player advances once per
 * frame before reading them. A tap starts two countdowns: "anim" decides when idle is cross-faded
 * back in, and "wait" blocks new taps until it runs out. Nothing runs, and no countdown advances,
 * while the Clock component is in title or setting mode.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

//タイマー用クラス
[Serializable]
public class Timer
{
	//タイマーパラメータ用クラス
	[Serializable]
	public class Param
	{
		public string name;
		/// <summary>
		/// Only update sets this, once time is no longer positive; a fresh Param starts with it
		/// false.
		/// </summary>
		public bool stop;
		public float time;
	}

	//タイマー一覧
	public Hashtable timerList;

	public Timer()
	{
		this.timerList = new Hashtable();
	}

	//毎ループ呼ばれる関数（タイマー一覧を更新する）
	public virtual void update()
	{
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(this.timerList.Keys);
		while (enumerator.MoveNext())
		{
			object key = enumerator.Current;
			Timer.Param timerParam = this.timerList[key] as Timer.Param;
			UnityRuntimeServices.Update(enumerator, key);
			if (timerParam.stop)
			{
				continue;
			}
			// A timer is marked stopped on the update after its time reaches zero or below, so the
			// stored time can end slightly negative.
			if (!(timerParam.time > 0f))
			{
				timerParam.stop = true;
			}
			else
			{
				timerParam.time -= Time.deltaTime;
			}
		}
	}

	//指定タイマーの値を取得
	public virtual float getTime(string key)
	{
		float result;
		// A missing key reads as 0 rather than failing.
		if (this.timerList[key] == null)
		{
			result = 0f;
		}
		else
		{
			Timer.Param timerParam = this.timerList[key] as Timer.Param;
			result = timerParam.time;
		}
		return result;
	}

	//指定タイマーに時間をセットてスタートさせる
	public virtual void setTime(string key, float t)
	{
		// A new Param replaces any old one, so calling again restarts that countdown and clears
		// its stop flag.
		Timer.Param timerParam = new Timer.Param();
		timerParam.name = key;
		timerParam.time = t;
		this.timerList[key] = timerParam;
	}

	//指定タイマーが停止しているか判定する
	public virtual bool isStop(string key)
	{
		bool result;
		// An unknown key counts as stopped, so the "wait" check passes before the first tap.
		if (this.timerList[key] == null)
		{
			result = true;
		}
		else
		{
			Timer.Param timerParam = this.timerList[key] as Timer.Param;
			result = timerParam.stop;
		}
		return result;
	}
}

[Serializable]
public class Player : MonoBehaviour
{
	//InspectorからセットするAnimation
	public AnimationClip idleAnim;
	public AnimationClip greetingBAnim;
	public AnimationClip LblushAnim;
	//InspectorからセットするAnimation

	//動きの間隔用
	public float crossFadeLength;
	//動きの間隔用

	//アニメーションのオーバーライド時間
	public float animOverRideTime;
	//アニメーションのオーバーライド時間

	//タッチの間隔用
	public float touchCatchTime;
	//タッチの間隔用

	//待機時間用
	public float waitingTime;
	//待機時間用

	//タッチされたか
	private bool touchFlg;
	//タッチされたか

	//アイドルか
	private bool defaultAnimFlg;
	//アイドルか

	//アニメーション名用
	private string playAnimName;
	//アニメーション名用

	//タイマー制御
	private Timer timerObj;
	//タイマー制御

	//タッチまで経過時間
	private float touchTime;
	//タッチまで経過時間

	//再生中か
	private bool playFlg;
	//再生中か

	//タッチされたか
	private bool touchStartFlg;
	//タッチされたか

	//時計用クラス
	private Clock _Clock;
	//時計用クラス

	//カウントしたか
	private bool countFlg;
	//カウントしたか

	//タッチモード
	private string touchMode;
	//タッチモード

	//_touchCount用
	private int touchCountOld;
	//_touchCount用

	//フラグ
	public int flg;
	//フラグ

	public Player()
	{
		this.crossFadeLength = 0.5f;
		this.animOverRideTime = 0.5f;
		this.touchCatchTime = 0.2f;
		this.waitingTime = 10f;
		this.defaultAnimFlg = true;
		this.touchMode = "None";
		this.flg = 1;
	}

	public virtual void Start()
	{
		this.timerObj = new Timer();
		// Start must run before Update, which uses both _Clock and timerObj.
		this._Clock = (Clock)UnityEngine.GameObject.Find("SceneScriptF01").GetComponent("Clock");
	}

	public virtual void Update()
	{
		if (this._Clock.titleMode || this._Clock.settingMode) return;
		
		UnityEngine.Ray ray = default(UnityEngine.Ray);
		UnityEngine.RaycastHit raycastHit = default(UnityEngine.RaycastHit);
		UnityEngine.GameObject hitObject = null;
		// Timers advance before input is read, so a wait that expires this frame already lets a
		// tap through.
		this.timerObj.update();
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
		{
			// A tap counts only when "wait" is stopped, the ray's first hit within 1000 units has
			// this object's name, and no reaction is playing.
			if (UnityEngine.Input.GetMouseButtonDown(0) && this.timerObj.isStop("wait"))
			{
				this.touchStartFlg = false;
				ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
				if (UnityEngine.Physics.Raycast(ray, out raycastHit, 1000f))
				{
					hitObject = raycastHit.transform.gameObject;
					if (this.name == hitObject.name && !this.playFlg)
					{
						this.touchFlg = true;
					}
				}
			}
		}
		else
		{
			if (UnityEngine.Input.GetMouseButtonDown(0) && this.timerObj.isStop("wait"))
			{
				this.touchStartFlg = false;
				ray = UnityEngine.Camera.main.ScreenPointToRay(UnityEngine.Input.mousePosition);
				if (UnityEngine.Physics.Raycast(ray, out raycastHit, 1000f))
				{
					hitObject = raycastHit.transform.gameObject;
					if (this.name == hitObject.name && !this.playFlg)
					{
						this.touchFlg = true;
					}
				}
			}
		}

		if (this.touchFlg && !this.playFlg)
		{
			if (this.name != null)
			{
				// The reaction clip is chosen by this object's exact name; an unlisted name keeps
				// whatever clip was chosen before.
				if (this.name == "chr03_F01_swim02_H(Clone)")
				{
					this.playAnimName = this.LblushAnim.name;
				}
				else if (this.name == "chr08_F01_blazer01_ni_H(Clone)")
				{
					this.playAnimName = this.greetingBAnim.name;
				}
				else if (this.name == "chr09_F01_sailor01_nstk_H(Clone)")
				{
					this.playAnimName = this.greetingBAnim.name;
				}
				else if (this.name == "chr17_F01_bath02_H(Clone)")
				{
					this.playAnimName = this.LblushAnim.name;
				}
				else if (this.name == "chr19_F01_pajamas_H(Clone)")
				{
					this.playAnimName = this.LblushAnim.name;
				}
			}
			// With a 2-second clip and the defaults, "anim" gets 1.5 seconds and "wait" gets 12,
			// so idle returns before the clip ends and taps stay blocked for about 10 more
			// seconds.
			this.timerObj.setTime("anim", this.animation[this.playAnimName].length - this.animOverRideTime);
			this.timerObj.setTime("wait", this.animation[this.playAnimName].length + this.waitingTime);
			// PingPong keeps the clip playing back and forth until idle is cross-faded in.
			this.animation[this.playAnimName].wrapMode = UnityEngine.WrapMode.PingPong;
			this.animation[this.playAnimName].speed = 1f;
			this.animation.CrossFade(this.playAnimName, 0.1f);
			this.defaultAnimFlg = false;
			this.touchFlg = false;
			this.playFlg = true;
		}
		// defaultAnimFlg makes this run only once per reaction; taps still wait for "wait" even
		// after playFlg clears here.
		if (this.timerObj.isStop("anim") && !this.defaultAnimFlg)
		{
			this.animation[this.idleAnim.name].wrapMode = UnityEngine.WrapMode.Loop;
			this.animation.CrossFade(this.idleAnim.name, this.crossFadeLength);
			this.defaultAnimFlg = true;
			this.playFlg = false;
		}
	}

	public virtual void Main()
	{
	}
}
