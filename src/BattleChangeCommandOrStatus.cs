/*
 * Button component for switching between commands and status, exposing a public OnClick hook whose
 * body is empty.
 */
using UnityEngine;

//コマンドかステータスか切り替えるボタン
public class BattleChangeCommandOrStatus : MonoBehaviour {

	public void OnClick() {
	}
}
