/*
 * Maps a sort-type index to its button label; indices outside the ten names give an empty string.
 */
namespace ViewLogic
{
	/// <summary>
	/// ソートボタンの表示名（ソート方法の値ごと）
	/// </summary>
	public static class ParamSortTypeLocalizeValue
	{
		private static readonly string[] _names = { "Lv", "レア度", "攻撃", "入手日", "速度", "防御", "SP", "HP", "属性", "タイプ" };

		public static string GetLocalizeValue(int sortType)
		{
			return (0 <= sortType && sortType < _names.Length) ? _names[sortType] : string.Empty;
		}
	}
}
