using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 서버(로그인 서비스) 연결과 지연 실행 도우미.
/// </summary>
public class awsScr : MonoSingleton<awsScr>
{
	/// <summary>
	/// seconds 초 뒤에 action 을 부른다.
	/// </summary>
	public void delayFunc(float seconds, Action action)
	{
		StartCoroutine(Delay(seconds, action));
	}

	IEnumerator Delay(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}

	/// <summary>
	/// 로그인 아이디가 있으면 true. refresh 는 서비스에 다시 묻는다.
	/// </summary>
	public bool getIDentity(bool refresh)
	{
		string id = SignInService.GetIdentityId(refresh);
		Debug.Log("identity: " + (id ?? "none"));
		return !string.IsNullOrEmpty(id);
	}
}
