/// <summary>
/// Integer codes for battle. The element and style enums start at 1, the effect-type codes are
/// grouped by thousand, and the status values are bits meant to be combined. AtrributeType and
/// BATTLE_UNIT_ATTRIBUTE both number their four members 1 to 4 in the same order, so casting one to
/// the other keeps the element.
/// </summary>
public enum AtrributeType
{
	Normal = 1,
	Fire,
	Water,
	Wind
}

public enum BATTLE_EFFECT_TYPE
{
	DAMAGE			= 1001,				//物理与えるダメージ
	HEALING			= 1003,				//HP回復
	RESURRECTION	= 1005,				//戦闘不能からの復活

	POISON			= 2001,				//毒
	BURN			= 2002,				//炎上
	FREEZE			= 2003,				//氷結
	ELECTRIC_SHOCK	= 2004,				//感電
	SWOON			= 2005,				//気絶
    PARALYZE        = 2006,             //麻痺

	ATTACk_UP		= 3001,				//攻撃力UP
	ATTACK_DOWN		= 3002,				//攻撃力ダウン
	DEFENCE_UP		= 3003,				//防御力UP
	DEFENCE_DOWN	= 3004,				//防御力ダウン
	AGILITY_UP		= 3005,				//速さUP
	AGILITY_DOWN	= 3006,				//速さダウン
	MAGIC_UP		= 3007,				//魔法UP
	MAGIC_DOWN		= 3008,				//魔法ダウン
	DAMAGE_UP		= 3009,				//与えるダメージUP

	ABSORB_DAMAGE_TO_HP	= 4001,			//物理ダメージ分をHPへ返還

	ACTION_SKILL_UP	= 5001,				//アクションスキル
	DECREASE_USE_SP	= 5002,				//SP消費量半減
	HP_MAX_UP		= 5003,				//最大ライフアップ
	SP_MAX_UP		= 5004,				//最大SPアップ
	HEAL_UP			= 5005,				//回復量アップ
	DECREASE_DAMAGE	= 5006,				//ダメージ軽減

	CRITICAL_DAMAGE_UP	= 6001,			//クリティカルダメージ
	CRITICAL_RATE_UP	= 6002			//クリティカル出現率
}

public enum BATTLE_RESULT_MATERIAL_ID
{
	STRENGTH = 1,
	ROOM,
	ABIS,
	DISS
}
public enum BATTLE_STATUS_BIT
{
	/// <summary>
	/// Each member is a distinct power of two, so several statuses can share one int through
	/// bitwise OR and be tested with &amp;. For example, STATUS_POISON | STATUS_FREEZE = 5. The
	/// enum lacks [Flags], so ToString on a combined value prints the number.
	/// </summary>
	STATUS_POISON			= 1,
	STATUS_BURN				= 2,
	STATUS_FREEZE			= 4,
	STATUS_ELECTRIC_SHOCK	= 8,
	STATUS_SWOON			= 16,
    STATUS_PARALYZE         = 32,
    STATUS_ATTACK_UP		= 64,
	STATUS_DEFENCE_UP		= 128,
	STATUS_AGILITY_UP		= 256,
	STATUS_MAGIC_UP			= 512,
	STATUS_ATTACK_DOWN		= 1024,
	STATUS_DEFENCE_DOWN		= 2048,
	STATUS_AGILITY_DOWN		= 4096,
	STATUS_MAGIC_DOWN		= 8192,
	STATUS_ABSORB_HP		= 16384
}

public enum BATTLE_STYLE_ID
{
	BATTLE_STYLE_FIGHTER = 1,
	BATTLE_STYLE_ARCHER,                   
	BATTLE_STYLE_MAGICIAN
}
public enum BATTLE_TARGET_RANGE_TYPE_ID
{
	DEFAULT_RANGE = 0,
	ATTRIBUTE,				//属性参照で範囲
	STYLE,					//戦闘タイプ参照で範囲
	MONSTER_TYPE,			//モンスター種別参照で範囲
	ATTRIBUTE_AND_STYLE		//属性と戦闘タイプで範囲
}

public enum BATTLE_UNIT_ATTRIBUTE
{
	NONE = 1,
	FIRE,
	WATER,
	WIND
}

public enum BattleSequenceRareEnemy
{
	BattleSequenceRareEnemy = 1,
	BattleSequenceRareEnemyON,
	BattleSequenceRareEnemyOFF
}
