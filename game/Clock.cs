using UnityEngine;
using System;

//時計用クラス（フラグはシーンからセットされる）
[Serializable]
public class Clock : MonoBehaviour
{
	//タイトル画面中か
	public bool titleMode;

	//設定画面中か
	public bool settingMode;
}
