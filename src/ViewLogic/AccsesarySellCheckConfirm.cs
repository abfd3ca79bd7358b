/*
 * Fills a confirmation panel for selling one accessory with that accessory's name, texture, gold
 * price and up to five effect rows. Init first blanks every effect title and value label, then
 * fills them from the given AccessoryInfo. Entries 0 and 1 of add_effect_list go into rows 1 and
 * 2, and entries 0 to 2 of param_list go into rows 3 to 5. Update keeps the panel's transform on
 * the UI layer every frame.
 */
namespace ViewLogic
{
    using UnityEngine;

    public class AccsesarySellCheckConfirm : SingletonMonoBehaviourFast<AccsesarySellCheckConfirm>
    {
        [SerializeField]
        private GameObject _accessoryTexture;
        [SerializeField]
        private GameObject _accessoryName;
        [SerializeField]
        private GameObject _accesarySellValue;
        [SerializeField]
        private UILabel _labelEffectTitle1;
        [SerializeField]
        private UILabel _labelEffectValue1;
        [SerializeField]
        private UILabel _labelEffectTitle2;
        [SerializeField]
        private UILabel _labelEffectValue2;
        [SerializeField]
        private UILabel _labelEffectTitle3;
        [SerializeField]
        private UILabel _labelEffectValue3;
        [SerializeField]
        private UILabel _labelEffectTitle4;
        [SerializeField]
        private UILabel _labelEffectValue4;
        [SerializeField]
        private UILabel _labelEffectTitle5;
        [SerializeField]
        private UILabel _labelEffectValue5;

        /// <summary>
        /// Runs every frame, so the UI layer is reapplied to this transform through the helper
        /// however the panel's children change after Init.
        /// </summary>
        void Update()
        {
            //レイヤー管理
            Helper.LayerManager.SetAllLayerChange(transform, LayerMask.NameToLayer("UI"));
        }

        /// <summary>
        /// If acInfo is null, only the effect labels are blanked; the name, texture and price
        /// objects keep whatever they showed before.
        /// </summary>
        public void Init(Api.UserStatusEntity.AccessoryInfo acInfo)
        {
            // Blanking all ten labels first keeps rows without a matching entry from showing an
            // earlier accessory's data. For example, one added effect and two params fill rows 1,
            // 3 and 4 and leave rows 2 and 5 empty.
            _labelEffectTitle1.text = string.Empty;
            _labelEffectValue1.text = string.Empty;
            _labelEffectTitle2.text = string.Empty;
            _labelEffectValue2.text = string.Empty;
            _labelEffectTitle3.text = string.Empty;
            _labelEffectValue3.text = string.Empty;
            _labelEffectTitle4.text = string.Empty;
            _labelEffectValue4.text = string.Empty;
            _labelEffectTitle5.text = string.Empty;
            _labelEffectValue5.text = string.Empty;

            if (acInfo != null)
            {
                if (_accessoryName != null)
                {
                    @_accessoryName.GetComponent<UILabel>().text = acInfo.accessory_name;
                }

                if (_accessoryTexture != null)
                {
                    // The same id is passed as a string to the texture lookup, as in
                    // AccsesarySellConfirm.Init, together with the accessory and image ids.
                    int spriteId = 362;
                    Texture2D acTex = Helper.ContentsHandler.UnitTextueMaterial(acInfo.accessory_id, spriteId.ToString(), UserStatusViewManager.UserStatusLocalData.contents_list, 55, 55, 0, acInfo.image_id);
                    _accessoryTexture.GetComponent<UITexture>().mainTexture = acTex;
                }

                if (_accesarySellValue != null)
                {
                    _accesarySellValue.GetComponent<UILabel>().text = string.Format("{0:#,0}", acInfo.gold);
                }

                //アクセサリー効果
                for (int i = 0; acInfo.add_effect_list != null && i < acInfo.add_effect_list.Count; i++)
                {
                    //効果情報
                    if (i == 0 && acInfo.add_effect_list != null)
                    {
                        // The loop condition skips a null add_effect_list entirely. Only indices 0
                        // and 1 are copied to labels, so a third or later added effect is walked
                        // over but never shown.
                        if (_labelEffectTitle1 != null)
                        {
                            _labelEffectTitle1.text = acInfo.add_effect_list[i].param_name;
                        }
                        if (_labelEffectValue1 != null)
                        {
                            _labelEffectValue1.text = acInfo.add_effect_list[i].add_effect_count;
                            // The value color is set back to white each time an added effect is
                            // written. Rows 3 to 5 never change their color here.
                            _labelEffectValue1.color = Color.white;
                        }
                    }
                    // The second added effect fills row 2, the last row reserved for added
                    // effects.
                    if (i == 1 && acInfo.add_effect_list != null)
                    {
                        if (_labelEffectTitle2 != null)
                        {
                            _labelEffectTitle2.text = acInfo.add_effect_list[i].param_name;
                        }
                        if (_labelEffectValue2 != null)
                        {
                            _labelEffectValue2.text = acInfo.add_effect_list[i].add_effect_count;
                            _labelEffectValue2.color = Color.white;
                        }
                    }
                }

                //アクセサリー効果
                for (int i = 0; i < acInfo.param_list.Count; i++)
                {
                    //効果情報
                    if (i == 0)
                    {
                        // param_list entries start at row 3. With four params, rows 3 to 5 show
                        // indices 0 to 2 and index 3 is not displayed.
                        if (_labelEffectTitle3 != null)
                        {
                            _labelEffectTitle3.text = acInfo.param_list[i].param_name;
                        }
                        if (_labelEffectValue3 != null)
                        {
                            _labelEffectValue3.text = acInfo.param_list[i].param_value;
                        }
                    }
                    if (i == 1)
                    {
                        if (_labelEffectTitle4 != null)
                        {
                            _labelEffectTitle4.text = acInfo.param_list[i].param_name;
                        }
                        if (_labelEffectValue4 != null)
                        {
                            _labelEffectValue4.text = acInfo.param_list[i].param_value;
                        }
                    }
                    // Index 2 is the last param with a row; row 5 is the final label pair on the
                    // panel.
                    if (i == 2)
                    {
                        if (_labelEffectTitle5 != null)
                        {
                            _labelEffectTitle5.text = acInfo.param_list[i].param_name;
                        }
                        if (_labelEffectValue5 != null)
                        {
                            _labelEffectValue5.text = acInfo.param_list[i].param_value;
                        }
                    }
                }
            }
        }
    }
}
