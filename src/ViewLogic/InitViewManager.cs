namespace ViewLogic
{
	/// <summary>
	/// 一覧ビューの初期化
	/// </summary>
	public class InitViewManager
	{
		/// <summary>
		/// ページ送り。初回表示（FIRST_TIME）は先頭ページ（0）
		/// </summary>
		public enum MoveUpDown
		{
			FIRST_TIME = 0
		}
	}
}
