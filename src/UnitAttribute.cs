/*
 * Holds the stats of one hero or enemy and computes their live values. SetAttackPower reads a
 * hero's level, base attack and cost from BasicCalculator, sums hero-buff and relic bonuses in
 * basis points, clamps the attack interval and can heal; GetAttackPower then rolls critical hits
 * on those results. SetEnemyHp sets an enemy's HP, attack and coin reward from the current stage
 * and wave, reduced by HP-cut bonuses, and setReEnemyHp later applies a changed cut while keeping
 * the health ratio. setReEnemyHp reads doubleWave, enemyHp and enemyHpCut left by SetEnemyHp, so
 * SetEnemyHp must run first.
 */
using System;
using UnityEngine;

[Serializable]
public class UnitAttribute
{
    public Constant.UNIT_KIND _class;

    public int _idSeqCode;

    public string _unitID = string.Empty;

    public string _name = string.Empty;

    public string _trive = string.Empty;

    public bool _isHero;

    public bool _isPlayer;

    public bool _isUser;

    public int _unitIndex;

    public float _moveSpeed;

    public double _initHp;

    public double _totalHp;

    public double _hp;

    public double _attackPower;

    public double _nowAttackPower;

    public double _nextAttackPower;

    public double _nextLvUpCost;

    public double _heroAtkWeigt;

    public double _heroTransAtkWeigt;

    public double _heroHpWeigt;

    public double _heroUnLockGold;

    public double _heroGoldLv;

    public double _criticalRate;

    public double _criticalPower;

    public double _heroCriWeigt;

    public double _heroCriRateWeigt;

    public double _nowCriticalRate;

    public double _nowCriticalPower;

    public double _transcendInitHp;

    public double _transcendAttack;

    public double _transcendGold;

    public float _attackRate;

    public float _defenseRate;

    public bool _isCritical;

    public double _dpsWeight;

    public float _dpsCostWeight;

    public int _elemental;

    public float _rangeBound;

    public float _closeRange;

    public float _coinProbability;

    public double _CoinValue;

    public float _dropChestProbability;

    public float _radius;

    public float _damageRange;

    public int _attackType;

    public int _isRange;

    public bool _haveSkill;

    public bool _isAttackBuff;

    public double _attackBuff;

    public string _icon;

    public string _prefabName;

    public int _race;

    public bool isBoss;

    public bool isDie;

    public float _attackTerm = 1f;

    public float _attackFrame = 0.6f;

    public float _skillFrame = 0.6f;

    public float _defensePower = 1f;

    private double currentLv;

    private int intCurrentLv;

    private string strCurrentLv = string.Empty;

    private double NowAtk;

    private double NowHp;

    private double NowCri;

    private double NowCriRate;

    private double NowLvUpCost;

    /// <summary>
    /// power0 is base attack at the current level and power1 at the next; GetAttackPower scales the
    /// attack buff by power0.
    /// </summary>
    public double power0;

    public double power1;

    public double cost;

    public double rweGold;

    private double NowAttackDelay;

    private double theAtk;

    private double theHp;

    private double theCri;

    private double theCriRate;

    private double theLvUpCost;

    private double theAttackDelay;

    /// <summary>
    /// Stage, wave, HP and HP cut are cached by SetEnemyHp for setReEnemyHp.
    /// </summary>
    private double doubleStage;

    private double doubleWave;

    private double enemyHp;

    private double enemyHpCut;

    private double enemyAttack;

    private double NowRweGold;

    public bool _isHeroCamera;

    public double GetHealthRate()
    {
        // Fraction of HP left, e.g. 250 of 1000 gives 0.25; a zero total gives NaN or infinity
        // from double division.
        return this._hp / this._totalHp;
    }

    public double GetAttackPower()
    {
        // Range(0, 100) returns 0 to 99, so _nowCriticalRate acts as a percent: a rate of 25 hits
        // on 0..24, a 25% chance; 100 or more always crits and 0 or less never does.
        if (UnityEngine.Random.Range(0, 100) < this._nowCriticalRate)
        {
            // The flag stays set for callers to read after the call.
            this._isCritical = true;
            if (this._isAttackBuff)
            {
                // The buff adds _attackBuff percent of power0 before the critical multiplier:
                // power0 1000 and buff 20 add 200, then the sum is multiplied.
                return (this._nowAttackPower + this._attackBuff * this.power0 * 0.01) * this._nowCriticalPower;
            }
            return this._nowAttackPower * this._nowCriticalPower;
        }
        this._isCritical = false;
        if (this._isAttackBuff)
        {
            return this._nowAttackPower + this._attackBuff * this.power0 * 0.01;
        }
        return this._nowAttackPower;
    }

    public double GetEnemyAttackPower()
    {
        // Enemies never crit or take the buff.
        return this._nowAttackPower;
    }

    public void SetAttackPower(bool hpRestore)
    {
        // The level is stored as a double and parsed through its string form, so a fractional or
        // out-of-range value makes int.Parse throw.
        this.currentLv = MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.HERO, USER_COLUMN.VALUE, this._idSeqCode);
        this.strCurrentLv = this.currentLv.ToString();
        this.intCurrentLv = int.Parse(this.strCurrentLv);
        this.power0 = MonoSingleton<BasicCalculator>.Instance.GetHeroAP(this._idSeqCode, this.intCurrentLv);
        this.power1 = MonoSingleton<BasicCalculator>.Instance.GetHeroAP(this._idSeqCode, this.intCurrentLv + 1);
        this.cost = MonoSingleton<BasicCalculator>.Instance.GetHeroCost(this._idSeqCode, this.intCurrentLv);
        // Sums are reset so repeated calls do not accumulate.
        this.NowAtk = 0.0;
        this.NowHp = 0.0;
        this.NowCri = 0.0;
        this.NowCriRate = 0.0;
        this.NowLvUpCost = 0.0;
        // Sequence codes are 1-based while GetHeroBuff is indexed from 0, hence the - 1.
        int heroRace = MonoSingleton<UserDataManager>.Instance.GetHeroBuff(this._idSeqCode - 1).race;
        // The loop scans heroes in table order and stops at the first whose ACTIVE value is not
        // "2", so only the leading run of active heroes adds buffs. Heroes whose row at USER_ROW
        // HERO_BUFF_1 + i is not "0" are skipped.
        for (int i = 0; i < MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows.Count; i++)
        {
            if (MonoSingleton<dataScr>.Instance.getUserData(USER_ROW.HERO, USER_COLUMN.ACTIVE, i + 1) != "2")
            {
                break;
            }
            if (MonoSingleton<dataScr>.Instance.getUserData(USER_ROW.HERO_BUFF_1 + i, USER_COLUMN.VALUE, 1) != "0")
            {
                continue;
            }
            // The race of this hero, not of hero i, picks which per-race buff array is summed from
            // every contributing hero. heroRace remembers that race so the matching relic slot can be
            // chosen below.
            if (MonoSingleton<UserDataManager>.Instance.GetHeroBuff(this._idSeqCode - 1).race == 1)
            {
                // Buff arrays are read as 0 HP, 1 attack, 2 critical power, 3 critical rate and 8
                // level-up cost, the same slots used for buffValues below.
                this.NowAtk += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).humanValue[1];
                this.NowHp += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).humanValue[0];
                this.NowCri += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).humanValue[2];
                this.NowCriRate += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).humanValue[3];
                this.NowLvUpCost += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).humanValue[8];
                heroRace = 1;
            }
            else if (MonoSingleton<UserDataManager>.Instance.GetHeroBuff(this._idSeqCode - 1).race == 2)
            {
                this.NowAtk += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).noachiaValue[1];
                this.NowHp += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).noachiaValue[0];
                this.NowCri += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).noachiaValue[2];
                this.NowCriRate += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).noachiaValue[3];
                this.NowLvUpCost += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).noachiaValue[8];
                heroRace = 2;
            }
            else if (MonoSingleton<UserDataManager>.Instance.GetHeroBuff(this._idSeqCode - 1).race == 3)
            {
                this.NowAtk += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).amaneValue[1];
                this.NowHp += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).amaneValue[0];
                this.NowCri += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).amaneValue[2];
                this.NowCriRate += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).amaneValue[3];
                this.NowLvUpCost += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).amaneValue[8];
                heroRace = 3;
            }
        }
        // Relic arrays hold the all-race bonus at index 1 and race r at index r+1.
        this.NowAtk += MonoSingleton<dataScr>.Instance.relicOption._Attack[heroRace + 1] + MonoSingleton<dataScr>.Instance.relicOption._Attack[1];
        this.NowHp += MonoSingleton<dataScr>.Instance.relicOption._Hp[heroRace + 1] + MonoSingleton<dataScr>.Instance.relicOption._Hp[1];
        this.NowLvUpCost += MonoSingleton<dataScr>.Instance.relicOption._LvGold[heroRace + 1] + MonoSingleton<dataScr>.Instance.relicOption._LvGold[1];
        this.NowCri += MonoSingleton<dataScr>.Instance.relicOption._Cri[heroRace + 1] + MonoSingleton<dataScr>.Instance.relicOption._Cri[1];
        this.NowCriRate += MonoSingleton<dataScr>.Instance.relicOption._Crirate[heroRace + 1] + MonoSingleton<dataScr>.Instance.relicOption._Crirate[1];
        // The hero's own buffValues are kept apart from the summed bonuses and added in the
        // formulas below.
        this.theAtk = MonoSingleton<UserDataManager>.Instance.GetHeroBuff(this._idSeqCode - 1).buffValues[1];
        this.theHp = MonoSingleton<UserDataManager>.Instance.GetHeroBuff(this._idSeqCode - 1).buffValues[0];
        this.theCri = MonoSingleton<UserDataManager>.Instance.GetHeroBuff(this._idSeqCode - 1).buffValues[2];
        this.theCriRate = MonoSingleton<UserDataManager>.Instance.GetHeroBuff(this._idSeqCode - 1).buffValues[3];
        this.theLvUpCost = MonoSingleton<UserDataManager>.Instance.GetHeroBuff(this._idSeqCode - 1).buffValues[8];
        // The attack interval has a floor of 0.1 for sequence codes 1, 4 and 9 and 0.3 for all
        // others: 0.2 stays for code 4 but becomes 0.3 for code 2.
        this._attackTerm = (float)MonoSingleton<heroInfo>.Instance.getHeroState(this._idSeqCode, ADD_KIND.ALL, BUFF_STATE.ATTACK_DELAY, this);
        if (this._idSeqCode == 1 || this._idSeqCode == 4 || this._idSeqCode == 9)
        {
            if (this._attackTerm < 0.1f)
            {
                this._attackTerm = 0.1f;
            }
        }
        else if (this._attackTerm < 0.3f)
        {
            this._attackTerm = 0.3f;
        }
        // Non-heroes skip the stat formulas but still get the HP restore and clamp below.
        if (this._isHero)
        {
            // The attack buff is not counted here: GetAttackPower adds it while it lasts.
            // Example: power0 = 1000 with a combined bonus of 2500 basis points gives 1000 + 2500
            // * 1000 * 0.0001 = 1250.
            this._nowAttackPower = this.power0 + (this.NowAtk + this.theAtk) * this.power0 * 0.0001;
            this._nextAttackPower = this.power1 + (this.NowAtk + this.theAtk) * this.power1 * 0.0001;
            // Cost is divided by the bonus: 5000 basis points turn a cost of 300 into 300 / 1.5 =
            // 200.
            this._nextLvUpCost = this.cost / (1.0 + (this.theLvUpCost + this.NowLvUpCost) * 0.0001);
            // Built from _initHp, not the current total, so repeated calls do not compound.
            this._totalHp = this._initHp + (this.NowHp + this.theHp) * this._initHp * 0.0001;
            this._nowCriticalPower = this._criticalPower + (this.NowCri + this.theCri) * this._criticalPower * 0.0001;
            this._nowCriticalRate = this._criticalRate + (this.NowCriRate + this.theCriRate) * this._criticalRate * 0.0001;
            // Refreshes the DPS label in this hero's 0-based slot.
            MonoSingleton<UISkillAndState>.Instance.SetDpsLabel(1, this._nowAttackPower, this._idSeqCode - 1);
        }
        if (hpRestore)
        {
            // Heals by a fraction of total HP read from the FORMULA table with indexes 1 and 55; a
            // fraction of 0.1 on a total of 5000 adds 500.
            this._hp += this._totalHp * MonoSingleton<dataScr>.Instance.getGameDataDouble(DATA_TABLE.FORMULA, 1, 55);
        }
        // Clamps overhealing and also a total that shrank after buffs changed.
        if (this._hp > this._totalHp)
        {
            this._hp = this._totalHp;
        }
    }

    public void SetEnemyHp()
    {
        // Stage and wave come from saved user data and are cached for setReEnemyHp.
        this.doubleStage = MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.STAGE, USER_COLUMN.VALUE, 1);
        this.doubleWave = MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.WAVE, USER_COLUMN.VALUE, 1);
        this.enemyHp = MonoSingleton<BasicCalculator>.Instance.GetEnemyHP(this.doubleStage, this.doubleWave);
        // Attack treats every wave divisible by ten as a boss wave, while the HP branch below
        // tests for wave exactly 10.
        if (MonoSingleton<dataScr>.Instance.getUserDataDouble(USER_ROW.WAVE, USER_COLUMN.VALUE, 1) % 10.0 == 0.0)
        {
            this.enemyAttack = MonoSingleton<BasicCalculator>.Instance.EnemyAPIncreaseCalculator((int)this.doubleStage, true);
        }
        else
        {
            this.enemyAttack = MonoSingleton<BasicCalculator>.Instance.EnemyAPIncreaseCalculator((int)this.doubleStage, false);
        }
        // HP cut in basis points: tapValue[22] from every hero row, active or not, plus the
        // all-enemy relic.
        double hpCut = 0.0;
        for (int i = 0; i < MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows.Count; i++)
        {
            hpCut += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).tapValue[22];
        }
        hpCut += MonoSingleton<dataScr>.Instance.relicOption._AllEnemyHp[0];
        // Wave 10 adds the boss cut and sets isBoss; other waves add the normal cut.
        if (this.doubleWave == 10.0)
        {
            for (int j = 0; j < MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows.Count; j++)
            {
                hpCut += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(j).tapValue[20];
            }
            hpCut += MonoSingleton<dataScr>.Instance.relicOption._BossEnemyHp[0];
            this.isBoss = true;
        }
        else
        {
            for (int k = 0; k < MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows.Count; k++)
            {
                hpCut += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(k).tapValue[21];
            }
            hpCut += MonoSingleton<dataScr>.Instance.relicOption._NormalEnemyHp[0];
            this.isBoss = false;
        }
        this.rweGold = MonoSingleton<UserDataManager>.Instance.getRewardGold(0.0, 0.0, false);
        // Rewards below 1 are dropped to 0.
        if (this.rweGold < 1.0)
        {
            this.rweGold = 0.0;
        }
        // Example: a cut of 2000 divides 12000 HP by 1.2, giving 10000.
        this.enemyHp /= 1.0 + hpCut * 0.0001;
        // Kept so setReEnemyHp can undo this cut before applying a new one.
        this.enemyHpCut = hpCut;
        // A gold monster replaces both reward and HP, discarding the cut, while enemyHpCut still
        // holds it.
        if (MonoSingleton<UserDataManager>.Instance.stageMan.isGoldMonster)
        {
            this.rweGold = MonoSingleton<BasicCalculator>.Instance.GetGoldEnemyReward(this.doubleStage, this.doubleWave);
            this.enemyHp = MonoSingleton<BasicCalculator>.Instance.GetGoldEnemyHP(this.doubleStage, this.doubleWave);
        }
        // Stages below 30 scale HP by (1 + stage) * 0.03: stage 9 gives 0.3 and stage 29 gives
        // 0.9; from stage 30 no scaling applies.
        if (this.doubleStage < 30.0)
        {
            this.enemyHp *= (1.0 + this.doubleStage) * 0.03;
        }
        // The enemy starts at full HP.
        this._totalHp = this.enemyHp;
        this._hp = this._totalHp;
        this._nowAttackPower = this.enemyAttack;
        this._CoinValue = this.rweGold;
        MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().setBossHp(Constant.Constant.GetTextUnit(this._hp, false));
    }

    /// <summary>
    /// Reapplies the HP cut after bonuses change, using doubleWave, enemyHp and enemyHpCut from the
    /// last SetEnemyHp.
    /// </summary>
    public void setReEnemyHp()
    {
        // Captured before any change, so HP keeps this ratio of the rescaled pool.
        double healthRate = this._hp / this._totalHp;
        double hpCut = 0.0;
        for (int i = 0; i < MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows.Count; i++)
        {
            hpCut += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(i).tapValue[22];
        }
        hpCut += MonoSingleton<dataScr>.Instance.relicOption._AllEnemyHp[0];
        // Same wave test as SetEnemyHp, on the cached wave.
        if (this.doubleWave == 10.0)
        {
            for (int j = 0; j < MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows.Count; j++)
            {
                hpCut += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(j).tapValue[20];
            }
            hpCut += MonoSingleton<dataScr>.Instance.relicOption._BossEnemyHp[0];
            this.isBoss = true;
        }
        else
        {
            for (int k = 0; k < MonoSingleton<dataScr>.Instance.getGameDataTable(DATA_TABLE.HEROES).Rows.Count; k++)
            {
                hpCut += MonoSingleton<UserDataManager>.Instance.GetHeroBuff(k).tapValue[21];
            }
            hpCut += MonoSingleton<dataScr>.Instance.relicOption._NormalEnemyHp[0];
            this.isBoss = false;
        }
        // Only the change since the last cut applies: enemyHp already holds that cut.
        this.enemyHp *= (1.0 + this.enemyHpCut * 0.0001) / (1.0 + hpCut * 0.0001);
        // Example: a cut rising from 2000 to 5000 scales 10000 HP by 1.2 / 1.5 to 8000.
        this.enemyHpCut = hpCut;
        // lostHp is the drop needed to keep the old ratio: 5000 of 10000 (0.5) against a new total
        // of 8000 targets 4000, so 1000 is lost. A falling cut makes lostHp negative, which is
        // clamped to 0, so HP never rises here.
        double lostHp = this._hp - this.enemyHp * healthRate;
        this._hp -= ((lostHp >= 0.0) ? lostHp : 0.0);
        this._totalHp = this.enemyHp;
        // HP is held at least 1 so rescaling alone never kills the enemy.
        if (this._hp <= 0.0)
        {
            this._hp = 1.0;
        }
        // The loss is reported as damage dealt.
        MonoSingleton<UIBattlePage>.Instance.SetUIDamage((lostHp >= 0.0) ? lostHp : 0.0);
        MonoSingleton<UserDataManager>.Instance.GetUIIngamePanel().setBossHp(Constant.Constant.GetTextUnit(this._hp, false));
    }
}
