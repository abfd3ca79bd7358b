/*
 * Battle constants in one static class. It holds the attribute ids copied from
 * BATTLE_UNIT_ATTRIBUTE as ints, critical-hit rates, shake times, and character and enemy
 * positions and sizes. It also holds counterattack timing, the dungeon layer, top and bottom
 * colour pairs for damage text by size plus a healing colour, and the cue ids of the attack sound
 * effects.
 */
using UnityEngine;

/// <summary>
/// バトルで使う定数（配置・サイズ・確率・時間・色）
/// </summary>
public static class BattleTypeConstFloats
{
	// 属性ID（BATTLE_UNIT_ATTRIBUTE と同じ番号）
	public const int ATTRIBUTE_NONE		= (int)BATTLE_UNIT_ATTRIBUTE.NONE;
	public const int ATTRIBUTE_FIRE		= (int)BATTLE_UNIT_ATTRIBUTE.FIRE;
	public const int ATTRIBUTE_WATER	= (int)BATTLE_UNIT_ATTRIBUTE.WATER;
	public const int ATTRIBUTE_WIND		= (int)BATTLE_UNIT_ATTRIBUTE.WIND;

	// クリティカル（確率は BASE_CRITICAL_RATE 中の値）
	public const int BASE_CRITICAL_RATE		= 100;
	/// <summary>
	/// Out of a base of 100, a unit lands a critical 10 times in 100 (10%) and an enemy 5 times in
	/// 100 (5%).
	/// </summary>
	public const int UNIT_CRITICAL_RATE		= 10;
	public const int ENEMY_CRITICAL_RATE	= 5;
	public const float CRITICAL_ADD_RATE	= 1.5f;

	// 画面揺れ時間
	public const float BattleShakeTime		= 0.5f;
	public const float BattleArenaShakeTime	= 0.3f;

	// キャラクター配置
	public const float CHARACTER_POS_X		= -8.3f;
	public const float CHARA_BASE_POS_Y		= -1.5f;
	public const float CHARACTER_SPACE_Y	= 0.3f;
	public const float ENEMY_POS_X			= -7.4f;
	public const float ENEMY_BASE_POS_Y		= -1.5f;
	public const float ENEMY_SPACE_Y		= 0.3f;
	public const float CHARACTER_FOCUS_POS_X	= 0.3f;
	public const float CHARACTER_FOCUS_POS_Z	= 1f;

	// サイズ
	public const float CHARACTER_SIZE				= 0.5f;
	public const float CHARACTER_DEATH_MOVIE_SIZE	= 0.5f;
	public const float CHARACTER_RUN_SPRITE_SIZE	= 0.5f;
	public const float HEADER_ICON_SIZE				= 1.2f;
	public const float TARGET_SIZE					= 0.3f;
	public const float TARGET_POS_PLAYER_X			= 0.15f;
	public const float TARGET_POS_PLAYER_Y			= -0.05f;
	public const float WINDOW_SIZE_HEIGHT_RATE		= 1f;

	// 反撃
	public const float COUNTER_ATTACK_WAIT_TIME	= 1f;
	public const float COUNTER_BACK_POSX		= 0.05f;

	// ダンジョン表示レイヤー
	public const int LAYER_QUEST_DUNGEON	= 10;

	// ダメージ文字色（上下グラデーション）
	public static readonly Color TOP_DAMAGE_COLOR_TINY		= new Color(0.8f, 0.8f, 0.8f);
	/// <summary>
	/// These colours are static readonly rather than const because Color is a struct, and C# allows
	/// const only for built-in types.
	/// </summary>
	public static readonly Color BOTTOM_DAMAGE_COLOR_TINY	= new Color(0.5f, 0.5f, 0.5f);
	public static readonly Color TOP_DAMAGE_COLOR_SMALL		= new Color(1f, 1f, 1f);
	public static readonly Color BOTTOM_DAMAGE_COLOR_SMALL	= new Color(0.6f, 0.6f, 0.8f);
	public static readonly Color TOP_DAMAGE_COLOR_NORMAL	= new Color(1f, 1f, 1f);
	public static readonly Color BOTTOM_DAMAGE_COLOR_NORMAL	= new Color(1f, 0.9f, 0.4f);
	public static readonly Color TOP_DAMAGE_COLOR_BIG		= new Color(1f, 1f, 0.4f);
	public static readonly Color BOTTOM_DAMAGE_COLOR_BIG	= new Color(1f, 0.5f, 0f);
	public static readonly Color TOP_DAMAGE_COLOR_HUGE		= new Color(1f, 0.6f, 0.2f);
	public static readonly Color BOTTOM_DAMAGE_COLOR_HUGE	= new Color(1f, 0f, 0f);
	public static readonly Color HEALING_COLOR				= new Color(0.4f, 1f, 0.4f);

	/// <summary>
	/// 通常攻撃SE（スタイル別、3 はクリティカル）
	/// </summary>
	public enum CueSheet_GAME_SE
	{
		/// <summary>
		/// Cue ids step by style in tens (9611, 9621, 9631), and each critical variant is its
		/// normal id plus 2.
		/// </summary>
		PiStrBtlAtk		= 9611,
		PiStrBtlAtk3	= 9613,
		BuStrBtlAtk		= 9621,
		BuStrBtlAtk3	= 9623,
		SaStrBtlAtk		= 9631,
		SaStrBtlAtk3	= 9633,
	}
}
