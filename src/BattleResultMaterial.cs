/*
 * Sets the reward category sprite from an id of 1, 2 or 3 and optionally shows a number label; any
 * other id leaves the sprite as it was.
 */
using UnityEngine;

public class BattleResultMaterial : MonoBehaviour 
{
	[SerializeField]
	private GameObject namelabelObject			 = null; //名前　イラスト
	[SerializeField]
	private GameObject _numberObject	 = null;
    
	//------------------------------------------------------------------
	/// <summary>
	/// スプライト名を設定します
	/// </summary>
	/// <param name="id">種別ID</param> 
	/// <param name="number">表示する数値</param>
	public void Init( string id, string number = "")
	{
		if( id == "1" )
		{
			namelabelObject.GetComponent<UISprite>().spriteName = "font_power";
		}
		if( id == "2" )
		{
			namelabelObject.GetComponent<UISprite>().spriteName = "font_room";
		}
		if( id == "3" )
		{
			namelabelObject.GetComponent<UISprite>().spriteName = "font_abyss";
		}
		// An empty number leaves the label object in whatever active state and text it already
		// had.
		if( number != string.Empty )
		{
			_numberObject.SetActive( true );
			_numberObject.GetComponent<UILabel>().text = number;
		}
	}
}
