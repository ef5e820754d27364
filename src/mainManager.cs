using UnityEngine;

/// <summary>
/// 메인 매니저: Resources의 사운드를 불러온다.
/// </summary>
public class mainManager : MonoSingleton<mainManager>
{
	/// <summary>
	/// Loads a clip by its Resources path, e.g. "Sound/System/clickCoin"; null when there is none.
	/// </summary>
	public AudioClip LoadAudio(string path)
	{
		return Resources.Load<AudioClip>(path);
	}
}
