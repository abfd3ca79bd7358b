/*
 * Plays the start screen's background music and, for one sub-platform value, changes the layout:
 * it shows the logo, hides the transfer and information buttons, moves the cache-delete button,
 * and spawns an event system from Resources. Each frame, Update checks the static isMaintenance
 * flag, which other code can raise, and shows the maintenance web view once.
 */
using UnityEngine;

namespace ViewLogic
{
    public class StartView : SingletonMonoBehaviourFast<StartView>
    {
        [SerializeField]
        private GameObject _ariseLogo = null;
        [SerializeField]
        private GameObject _transferButton = null;
        [SerializeField]
        private GameObject _infomationButton = null;
        [SerializeField]
        private GameObject _cacheDeleteButton = null;
        [SerializeField]
        private GameObject _MaintenanceWebview = null;
        [SerializeField]
        private GameObject _uiCamera;

        /// <summary>
        /// This is static, so it can be raised without a reference to this instance. Update resets
        /// it after acting on it.
        /// </summary>
        public static bool isMaintenance = false;

        private void Start()
        {
            CriSoundManager.bgmPlayCue("bgm_30001");

            // Only sub-platform id 6 takes this branch. Every other id keeps the layout serialized
            // in the scene.
            if(ApiData._subPlatformId == 6)
            {
                _ariseLogo.SetActive(true);
                _transferButton.SetActive(false);
                _infomationButton.SetActive(false);
                // Only x changes, to 0 in the parent's local space. The button keeps its y and z.
                _cacheDeleteButton.transform.localPosition = new Vector3(0, _cacheDeleteButton.transform.localPosition.y,
                    _cacheDeleteButton.transform.localPosition.z);

                // UICode.csが使用しているプレハブの置き場所が分かっていないため特例措置
                GameObject TORVATRAEventSystemPrefab = (GameObject)Resources.Load("Prefab/TORVATRA/EventSystem");
                Instantiate(TORVATRAEventSystemPrefab, Vector3.zero, Quaternion.identity);
            }
        }

        private void Update()
        {
            // When no web view is assigned, the flag is not cleared and stays pending.
            if (isMaintenance && _MaintenanceWebview != null)
            {
                // Clearing the flag before acting makes each raise of the flag show the view only
                // once.
                isMaintenance = false;
                _MaintenanceWebview.SetActive(true);
                _uiCamera.GetComponent<UICamera>().enabled = true;
            }
        }
    }
}
