/*
 * Holds the names of sound clips for background music, stage events, clicks, tap attacks, skill
 * stages and buttons, plus two folder path strings. Every field is a public, reassignable string
 * with a default, so each new instance starts with the same values.
 */
using UnityEngine;

public class SoundList
{
		public string _bgm = "mainBGM";
		public string _stageStart = "stageStart";
		public string _nextWave = "nextWave";
		public string _chanceTroop = "chanceTroop";
		public string _gameOver = "gameOver";
		public string _selectButton = "selectButton";
		public string _enemyDeath = "enemyDeath";
		public string _heroDeath = "heroDeath";

		public string _clickCoin = "clickCoin";
		public string _clickItem = "clickItem";
		public string _bottomClickButton = "bottomButton";
		public string _upgradeClickButton = "upgradeButton";
		public string _enemyAppear = "fx_summonmon";
		/// <summary>
		/// Has the same value as _selectButton, so both fields name one clip until either is
		/// reassigned.
		/// </summary>
		public string _testEnemySpawn = "selectButton";

		public string _tapAttack = "tapAttack";
		public string _tapCriticalAttack = "tapCriticalAttack";

		public string _startSkill = "startSkill";
		/// <summary>
		/// The skill sounds are numbered 2 for attack and move and 2 to 5 for end, while the start
		/// sound has no number.
		/// </summary>
		public string _attackSkill2 = "attackSkill2";
		public string _moveSkill2 = "moveSkill2";
		public string _endSkill2 = "endSkill2";
		public string _endSkill3 = "endSkill3";
		public string _endSkill4 = "endSkill4";
		public string _endSkill5 = "endSkill5";

		public string _popUpButton = "popUpButton";
		public string _boxButton = "boxButton";
		public string _skillButton1 = "skillButton1";
		public string _skillButton2 = "skillButton2";
		public string _skillButton3 = "skillButton3";
		public string _skillButton4 = "skillButton4";
		public string _skillButton5 = "skillButton5";

		/// <summary>
		/// Both paths end in a slash, so a clip name can be appended directly. This class does not
		/// record which folder each name belongs to.
		/// </summary>
		public string _systemPath = "Sound/System/";
		public string _effectPath = "Sound/Effect/";
}
