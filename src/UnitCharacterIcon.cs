/*
 * Logs the object's name when the icon receives an OnClick message.
 */
using UnityEngine;

public class UnitCharacterIcon : MonoBehaviour {
    [SerializeField]
    UISprite _foucus;
    void OnClick()
    {
        Debug.Log(this.gameObject.name + "フォーカル処理 ,2回目タップでユニットが選択される");
    }
}
