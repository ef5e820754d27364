using System;
using UnityEngine;

/// <summary>
/// 초월 연출 하나(초월 단계별): 연출 오브젝트와 영웅 그림을 보여줄 텍스쳐들.
/// </summary>
[Serializable]
public class HeroesTranscendEffect
{
	public GameObject transcendPrefab;
	public UITexture[] charaterTextures;

	public void InitTranscendEffect()
	{
		transcendPrefab.SetActive(false);
	}

	public void SetCharaterTexutres(Texture texture)
	{
		for (int i = 0; i < charaterTextures.Length; i++)
		{
			charaterTextures[i].mainTexture = texture;
		}
	}

	public void SetActiveTranscendPrefab(bool active)
	{
		transcendPrefab.SetActive(active);
	}
}
