using System;
using UnityEngine;

namespace Constant
{
	/// <summary>
	/// 게임 공통 상수와 작은 도우미.
	/// </summary>
	public static class Constant
	{
		// 애니메이터 상태/파라미터 해시 (상태 이름 == 파라미터 이름)
		public static int attack1Code = Animator.StringToHash("attack1");
		public static int attack2Code = Animator.StringToHash("attack2");
		public static int skillCode = Animator.StringToHash("skill");
		public static int moveCode = Animator.StringToHash("move");
		public static int idleCode = Animator.StringToHash("idle");

		// 코인 트리거: 1 흩어짐, 2 카운터로 날아감, 3 활성 후 1초
		public static int _coin1code = Animator.StringToHash("coin1");
		public static int _coin2code = Animator.StringToHash("coin2");
		public static int _coin3code = Animator.StringToHash("coin3");

		public static string KOREAN_FONT = "Font_Korean";
		public static string ENGLISH_FONT = "Font_English";

		// PlayerPrefs 키: 0 = 한국어, 1 = 영어
		public static string IS_KOREA = "IS_KOREA";

		// 이펙트 툴에서 이펙트를 천천히 보기 위한 배속
		public static float TIME_SCALE = 0.3f;

		static readonly string[] _units = { "", "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae", "af", "ag", "ah", "ai", "aj" };

		/// <summary>
		/// 큰 수를 단위 글자로 줄인다 (1500 -> "1.5K"). decimals: 1000 미만에서 소수 둘째 자리까지 보인다.
		/// </summary>
		public static string GetTextUnit(double value, bool decimals = false)
		{
			string sign = value < 0 ? "-" : "";
			value = Math.Abs(value);
			if (value < 1000)
				return sign + (decimals ? value.ToString("0.##") : Math.Floor(value).ToString("0"));
			int unit = 0;
			while (value >= 1000 && unit < _units.Length - 1)
			{
				value /= 1000;
				unit++;
			}
			return sign + (Math.Floor(value * 100) / 100).ToString("0.##") + _units[unit];
		}

		/// <summary>
		/// 데이터 문장의 표시("\s" 공백, "\n" 줄바꿈)를 실제 문자로 바꾼다.
		/// </summary>
		public static string GetSpace(string s)
		{
			if (s == null)
				return string.Empty;
			return s.Replace("\\s", " ").Replace("\\n", "\n");
		}

		/// <summary>
		/// root 아래 라벨들에 언어 폰트를 다시 적용한다.
		/// </summary>
		public static void ChangeFont(GameObject root)
		{
			string font = UILanguageManager.GetFont();
			if (root == null || font == null)
				return;
			foreach (UILabel label in root.GetComponentsInChildren<UILabel>(true))
				label.fontName = font;
		}

		public static class STATUS_CONTROL_TYPE
		{
			public const int NONE = 0;
			public const int DEFENSE_UP = 1;
			public const int DEFENSE_DOWN = 2;
			public const int ATTACK_UP = 3;
			public const int ATTACK_DOWN = 4;
			public const int HP_UP = 5;
			public const int HP_DOWN = 6;
			public const int CONTROLL_STOP = 7;
			public const int ATTACK_RATE = 8;
			public const int ATTACK_TERM = 9;
			public const int DEFENSE_RATE = 10;
			public const int SKILL_POINT_UP = 11;
			public const int SKILL_COOL_DOWN = 12;
			public const int SKILL_ENERGY_UP = 13;
		}
	}

	public static class SKILL_DESTROY_TYPE
	{
		public const int TARGET_OVER = 0;
		public const int FOURCE_END = 1;
		public const int RADIAL_END = 2;
		public const int RADIAL_DISTANCE_END = 3;
		public const int RADIAL_CALL = 4;
		public const int RADIAL_BELOW = 5;
	}

	// NONE 스킬 직격/범위, NORMAL 일반 공격, SKILL 도트, ONCE 지속 범위
	public enum ATTACK_DAMAGE_TYPE
	{
		NONE,
		NORMAL,
		SKILL,
		ONCE
	}

	public enum UNIT_KIND
	{
		WARRIOR,
		ARCHER,
		GUNNER,
		HEALER
	}
}
