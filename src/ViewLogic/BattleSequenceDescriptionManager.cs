/*
 * Shows a one-line description and an optional attribute icon on the battle screen. SetText turns
 * the whole object on before writing, so callers that hid it need not show it first. SetAttribute
 * turns a numeric ID into a sprite name. ShowTargetCharaName combines the two to label a target
 * unit or raid monster.
 */
using UnityEngine;

#pragma warning disable 0618

namespace ViewLogic
{
    public class BattleSequenceDescriptionManager : SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>
    {
        #region const value
        #endregion

        #region private field
        
        [SerializeField]
        private UILabel _description;                   // 1行で済むスキルなどの説明文
        [SerializeField]
        private GameObject _attributeObject;            // 属性画像

        private bool _fadeOutFlag;
        
        #endregion

        #region public field
        #endregion

        #region private method
        #endregion

        #region public method
        
        // テキストを配置
        public void SetText(string text)
        {
            // Activating first means any SetText call undoes the hide that ShowTargetCharaName
            // applies to non-raid monsters.
            gameObject.SetActive(true);
            _description.text = text;
        }

        // テキストを取得
        public string GetText()
        {
            return _description.text;
        }
        
        // 属性の設定
        public void SetAttribute(string attribute)
        {
            _attributeObject.SetActive(true);
            // Int32.Parse throws on a non-numeric string; IDs 2, 3 and 4 map to fire, water and
            // wind, and any other number, e.g. 1, hides the icon.
            switch (System.Int32.Parse(attribute))
            {
                case 2:
                    _attributeObject.GetComponent<UISprite>().spriteName = "fire";
                    break;
                case 3:
                    _attributeObject.GetComponent<UISprite>().spriteName = "water";
                    break;
                case 4:
                    _attributeObject.GetComponent<UISprite>().spriteName = "wind";
                    break;
                default:
                    _attributeObject.SetActive(false);
                    break;
            }
        }

        //属性アイコンの表示、非表示
        public void SetAttributeObjectActive( bool flag )
        {
            _attributeObject.SetActive( flag );
        }

        // フェードアウトするフラグを設定(現在使用していません)
        public void SetFadeOut( bool Flag )
        {
            _fadeOutFlag = Flag;
        }

        // フェードインが終了したら呼び出される通常は何も起こさない
        public void FadeInAnimationEnd()
        {

        }

        public void ShowTargetCharaName( BattleCharacterBase target )
        {
            
            SetAttributeObjectActive( false );

            //ユニットの場合はunitInfoにデータが入ってる。
            if ( target._unitInfo != null )
            {
                // A living hero shows the player's user name from QuestDungeonApplication; a dead
                // hero or any other unit shows its unit_name.
                if (target._isHero && 0 < target._heroParameter._hp)
                {
                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText(Api.QuestDungeonApplication._localData.user_info[0].user_name);
                }
                else
                {
                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText( target._unitInfo.unit_name );
                }
                // 属性ID有れば
                if (null != target._unitInfo.attribute_id)
                {
                    // SetAttribute then hides the icon again for an ID without one.
                    SetAttributeObjectActive( true );
                    SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttribute( target._unitInfo.attribute_id );
                }

            }
            else if( !BattleView._fromRaid )
            {
                // Outside raids, a target without unit info hides the whole description object; in
                // raids the monster's name and attribute are shown instead.
                gameObject.SetActive( false );
            }
            else
            {
                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetText( target._monsterInfo.name );
                SetAttributeObjectActive( true );
                SingletonMonoBehaviourFast<BattleSequenceDescriptionManager>.Instance.SetAttribute( target._monsterInfo.attribute_id );
            }

        }

        #endregion
    }

}
