/*
 * Only a static bool, readable and writable from any code.
 */
namespace ButtonManager
{
	/// <summary>
	/// キャラクター詳細の戻るボタン。パーティ編成から開いた詳細から戻ったところか
	/// </summary>
	public class CharacterDetailBackButton
	{
		public static bool _isPartyChangeBack;
	}
}
