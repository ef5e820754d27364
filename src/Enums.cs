// 게임 전역 열거형 (데이터 테이블, 유저 데이터, 유닛 상태, 이펙트 툴)

// 값 = dataScr.DATA_TABLE_STRING 의 인덱스. USER 는 새 플레이어의 기본 데이터.
public enum DATA_TABLE
{
	NONE = 0,
	ACHIEVE = 1,
	HEROES = 2,
	FORMULA = 3,
	SYSTEM = 4,
	STATUS = 5,
	RELICS = 6,
	QUEST = 7,
	DATA_EFFECT = 8,
	USER = 9,
	EQUIPMENT = 10,
	EQUIPMENT_OPTION = 11
}

// 유저 데이터 구역. 함께 주는 번호는 1부터.
public enum USER_ROW
{
	NAME_PLAYER = 0,
	LV = 1,
	STAGE = 2,
	WAVE = 3,
	PRESTIGE = 4,
	GOLD = 5,
	JEWEL = 6,
	GARNET = 7,
	HERO = 8,
	HERO_EQUIP = 9,
	RELICS = 10,
	ACHIEVE = 11,
	TOTAL_TOPAZ_USE = 12,
	CATALOG_REFRESHTIME = 13,
	AUTO_QUEST = 14,
	// 23..34: 영웅별 파티 버프 차단 ("0" = 버프를 준다)
	HERO_BUFF_1 = 23,
	HERO_BUFF_2,
	HERO_BUFF_3,
	HERO_BUFF_4,
	HERO_BUFF_5,
	HERO_BUFF_6,
	HERO_BUFF_7,
	HERO_BUFF_8,
	HERO_BUFF_9,
	HERO_BUFF_10,
	HERO_BUFF_11,
	HERO_BUFF_12
}

public enum USER_COLUMN
{
	VALUE,
	VALUE2,
	VALUE3,
	ACTIVE
}

public enum UNIT_STATE
{
	NONE,
	IDLE,
	MOVE,
	PATH_MOVE,
	MOVE_WAIT,
	ATTACK,
	ATTACK_IDLE,
	ATTACK_MOVE,
	SKILL,
	DEATH
}

// 데미지 숫자 모양: P1 기본/스킬, HERO 영웅 투사체, ENEMY 적 공격
public enum DAMAGE_ENUM
{
	P1,
	HERO,
	ENEMY
}

public enum ADD_KIND
{
	ALL,
	HERO,
	RELIC
}

public enum BUFF_STATE
{
	ATTACK,
	HP,
	ATTACK_DELAY
}

// 값 = ACHIEVE 유저 데이터 번호
public enum TROPHY_LIST
{
	ADD_EQUIPMENT = 13
}

public enum MOVE_TYPE
{
	NONE,
	STRAIT,
	FORWARD = STRAIT,
	CURVE,
	RADIAL
}

public enum VELOCITY_TYPE
{
	NONE,
	UNIFORM_TYPE,
	CONSTANT = UNIFORM_TYPE,
	ACCELERATION_TYPE
}

public enum EFFECTS
{
	READY,
	FIRING,
	FINISH,
	KEEP
}

public enum ATTACK_TYPE
{
	ATTACK_1,
	ATTACK_2,
	SKILL_1
}

public enum UNIT_TYPE
{
	MELEE,
	RANGE
}

public enum EFFECT_POS
{
	NONE,
	BASIC,
	DAMAGE,
	Head,
	WEAPON_1,
	WEAPON_2,
	BONE_0
}

public enum EFFECT_TARGET
{
	PLAYER,
	ENEMY
}

public enum EFFECT_EQUIP_TYPE
{
	NONE,
	FIRING,
	WEAPON_TRAIL,
	HEAL,
	PROMPT_MASIC,
	DURATION_MASIC
}

public enum LOOP_TYPE
{
	ONCE,
	LOOP
}

namespace Save
{
	// MatchData 의 using Save; 를 위한 자리
	public static class SaveData
	{
	}
}
