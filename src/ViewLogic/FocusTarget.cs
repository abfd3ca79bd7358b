/*
 * Forwards an OnClick message on this object to the confirm view chosen by _useType, passing
 * _uniqueId and the _focus object.
 */
using UnityEngine;

namespace ViewLogic{
    public class FocusTarget : MonoBehaviour
    {
        public enum UseType
        {
            /// <summary>
            /// These values are compared as ints against _useType, which is set in the inspector or
            /// by SetUniqueId.
            /// </summary>
            UnitArousal = 1,
            WeaponArousal = 2,
            SkillLvUp = 3,
        }

        [SerializeField]
        private GameObject _focus;

        [SerializeField]
        private string _uniqueId;

        //汎用的に使用するのでタイプを適切に入れる
        [SerializeField]
        private int _useType;

        GameObject _targetObj;

        void OnClick()
        {
            //ユニット覚醒のとき
            if( _useType == ( int )UseType.UnitArousal )
            {
                // Each view is reached through its singleton Instance.
                SingletonMonoBehaviourFast<UnitArousalConfirmView>.Instance.GetComponent<UnitArousalConfirmView>().SetTrget( _uniqueId, _focus );
            }

            //武器覚醒のとき
            if( _useType == ( int )UseType.WeaponArousal )
            {
                SingletonMonoBehaviourFast<WeaponArousalConfirmView>.Instance.GetComponent<WeaponArousalConfirmView>().SetTrget( _uniqueId , _focus );
            }

            //スキルレベル上げ
            if( _useType == ( int )UseType.SkillLvUp )
            {
            }
        }

        /// <summary>
        /// SkillLvUp, and any value outside 1 to 3, makes OnClick do nothing.
        /// </summary>
        public void SetUniqueId( string uniqueId ,int useType )
        {
            _uniqueId = uniqueId;
            _useType = useType;
        }
    }
}
