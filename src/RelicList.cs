/*
 * Widgets of one relic popup slot: icon, upgrade cost, button, collider, two option lines, name,
 * cover.
 */
using UnityEngine;

/// <summary>
/// 유물 팝업의 한 칸(SpriteRelicList0~5)의 위젯들.
/// </summary>
public class RelicList
{
	public UISprite _spriteIconSpriteName;
	public UILabel _labelNeedUpgradeValue;
	public UIButton _buttonScript;
	public UILabel _labelRelicItemInfo_1;
	public UILabel _labelRelicItemInfo_2;
	public UILabel _labelRelicName;
	public GameObject _gameObjectCover;
	public Collider _buttonCollider;
}
