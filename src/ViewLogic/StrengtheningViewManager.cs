/*
 * Sets up the strengthening screen when its scene starts, and holds the user data and level master
 * lists in static fields that this screen's confirm views read directly. Start sends the player
 * through the loading scene while the user data is still null. Otherwise it plays the BGM, builds
 * the header, clears the unit ids kept by UnitInfoView, initialises StrengtheningView, hides the
 * loading animation and starts the tutorial manager, in that order. The two load coroutines fill
 * the static fields from stored data under fixed keys.
 */
using UnityEngine;
using System.Collections;
using static Api.UnitInfoEntity;
using static Api.StrengtheningEntity;

namespace ViewLogic
{
    /// <summary>
    /// 強化画面のViewManager
    /// </summary>
    public class StrengtheningViewManager : SingletonMonoBehaviourFast<StrengtheningViewManager>
    {
        [SerializeField]
        private GameObject _loadingAnimation;

        [SerializeField]
        private GameObject _footerCommonMenu;

        [SerializeField]
        private GameObject _characterUsm;


        
        /// <summary>
        /// Static, so it outlives this component and is read by UnitActiveSkillConfirmView and
        /// UnitArousalConfirmView; Start needs it to be non-null before anything else runs.
        /// </summary>
        public static StrengtheningUser _strengtheningLocalUserData = null;
        public static System.Collections.Generic.List<WepontLvList> _localWeaponLvMasterData = null; //武器強化LvのMasterData
        public static System.Collections.Generic.List<Api.AuraEntity.AuraLvList> _localAuraLvMasterData = null; //オーラLvのMasterData

        private IEnumerator Start()
        {
            // FooterLightの初期化
            SingletonMonoBehaviourFast<Helper.FooterLightRender>.Instance.Init();

            // Without user data, the current scene name is stored under both queue keys and
            // control moves to the loading scene; yield break keeps the rest of Start from
            // dereferencing the null data.
            if (_strengtheningLocalUserData == null) {
                Extention.CommonPlayerPrefs.CommonSetString ("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
                Extention.CommonPlayerPrefs.CommonSetString ("SCENE_AFTER_QUEUE_SAVE_KEY", Application.loadedLevelName);
                SceneManager.NextSceneRedirect ("99_Loading");
                yield break;
            }

            // ロード時のみで良い
            CriSoundManager.bgmPlayCue ("bgm_30001");

            SingletonMonoBehaviourFast<CommonHeader>.Instance.CreateHeader (_strengtheningLocalUserData.user_info, _strengtheningLocalUserData.use_item);
        

            if ((SingletonMonoBehaviourFast<StrengtheningView>.Instance) != null) {

                // スキル確認ViewManagerで保持しているユニットのIdを削除
                UnitInfoView._unitId = null;
                UnitInfoView._soulUnitId = null;

                SingletonMonoBehaviourFast<StrengtheningView>.Instance.Init(1);
            }

           _loadingAnimation.SetActive (false);

            SingletonMonoBehaviourFast<TutorialStrengtheningViewManager>.Instance.Init();
            yield return null;
        }

        private IEnumerator StrengtheningUserDataLoad()
        {
            
            // Reads the stored user data under the key user_strength into the shared static field.
            _strengtheningLocalUserData = Extention.StrengtheningPlayerPrefs.StrengtheningLoad<StrengtheningUser> ("user_strength");
            while( _strengtheningLocalUserData == null ) {
                yield return !(_strengtheningLocalUserData == null);
            }

            yield break;
        }

        private IEnumerator StrengtheningMasterDataLoad()
        {
            
            _localWeaponLvMasterData = Extention.StrengtheningMasterPlayerPrefs.StrengtheningMasterLoad<System.Collections.Generic.List<WepontLvList>> ("mst_weapon_lv");
            while (_localWeaponLvMasterData == null) {
                yield return !(_localWeaponLvMasterData == null);
            }

            _localAuraLvMasterData = Extention.StrengtheningMasterPlayerPrefs.StrengtheningMasterLoad<System.Collections.Generic.List<Api.AuraEntity.AuraLvList>> ("mst_aura_lv");
            while( _localAuraLvMasterData == null ) {
                yield return !(_localAuraLvMasterData == null);
            }

            yield break;
        }
    }
}
