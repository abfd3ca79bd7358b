/*
 * Handles friend-list sort taps by storing the choice in static fields. "Asc" or "Desc" buttons
 * set _ascOrDesc and swap the two icon variants. Numeric-named buttons set _selectType and
 * highlight that button among their siblings.
 */
using UnityEngine;
using Api;
using MiniJSON;
using ViewLogic;

namespace ButtonManager
{
	public class SortFriendListChangesButton : MonoBehaviour {
		
		/** ソートボタン表を取得 */
		[SerializeField]
		private Transform _sortButtons;
		[SerializeField]
		private Transform _ascDescButton;

		/// <summary>
		/// Defaults are sort key 1 in descending order until a button changes them; as statics they
		/// keep their values across scene loads.
		/// </summary>
		public static int _selectType = 1; 
		public static string _ascOrDesc = "Desc"; // 昇順 降順
		public static bool _isSortButtonSelected = false;

		private void OnClick ()
		{
			// サウンド再生 
			CriSoundManager.sePlayCue (9105);
			_isSortButtonSelected = true;

			if ( _ascDescButton != null ) {

				// 昇順ボタンを押した際の分岐。
				if (this.gameObject.name == "Asc") {
				
					// ソートアイコン（昇順）を黒色に設定。
					_ascDescButton.FindChild("Desc").GetChild(1).gameObject.SetActive( true );
					_ascDescButton.FindChild("Desc").GetChild(2).gameObject.SetActive( false );
					
					// ソートアイコン（降順）を赤色に設定。
					_ascDescButton.FindChild("Asc").GetChild(1).gameObject.SetActive( false );
					_ascDescButton.FindChild("Asc").GetChild(2).gameObject.SetActive( true );

					 _ascOrDesc = "Asc"; // 昇順

					Debug.Log ( _ascOrDesc + " 昇順　 " );
					return;

					// 降順ボタンを押した際の分岐。
				} else if (this.gameObject.name == "Desc") {
	
					// ソートアイコン（昇順）を黒色に設定。
					_ascDescButton.FindChild("Desc").GetChild(1).gameObject.SetActive( false );
					_ascDescButton.FindChild("Desc").GetChild(2).gameObject.SetActive( true );
					
					// ソートアイコン（降順）を赤色に設定。
					_ascDescButton.FindChild("Asc").GetChild(1).gameObject.SetActive( true );
					_ascDescButton.FindChild("Asc").GetChild(2).gameObject.SetActive( false );

					 _ascOrDesc = "Desc"; // 降順

					Debug.Log ( _ascOrDesc + " 降順 " );
					return;
				}
			}
			else {
				// A missing asc/desc group only logs an error; execution continues to the sort-key
				// code, so a numeric button still works.
				Debug.LogError ("コンポーネントが外れています。");
			}

			// ソートボタン表がある場合 
			if ( _sortButtons != null ) {
				// The name must parse as an integer, for example "2"; otherwise int.Parse throws
				// and _selectType keeps its previous value.
				_selectType = int.Parse (this.gameObject.name);
				Debug.Log ( _selectType + " 選択された　ボタン。 " );
			
				// 全ソートボタンを未選択表示にする 
				for (int i = 0; i < _sortButtons.childCount; i++) {
					_sortButtons.transform.GetChild (i).GetChild (1).gameObject.SetActive (true);
					_sortButtons.transform.GetChild (i).GetChild (2).gameObject.SetActive (false);  
				}
				
				// 選択されたソートボタンを選択表示にする 
				if (_sortButtons.childCount > 0) {
					for (int i = 0; i < _sortButtons.childCount; i++) {
						// Exact string comparison with the first match taken, so at most one
						// button is switched to child 2, the selected look.
						if (_sortButtons.GetChild (i).name == _selectType.ToString ()) {
							_sortButtons.transform.GetChild (i).GetChild (1).gameObject.SetActive (false);
							_sortButtons.transform.GetChild (i).GetChild (2).gameObject.SetActive (true);
							break;
						}
					}
				}
			} else {
				Debug.LogError ("コンポーネントが外れてます。");
			}
		}
	}
}
