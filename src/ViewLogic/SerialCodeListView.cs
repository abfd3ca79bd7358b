/*
 * Fills the serial-code list with one 96_SerialCodePanel per entry in
 * MainQuestViewManager.UserQuestLocalData.serial_info. Each panel is parented to _uiGrid and
 * filled by its SerialCodeItem, and a label is shown instead when the list is empty.
 */
using UnityEngine;

namespace ViewLogic
{
    /// <summary>
    /// イベントのシリアルコードの使用するViewの処理を記述したクラス。
    /// [MainQuestViewManager]の情報をもとに処理を行う。
    /// </summary>
    public class SerialCodeListView :SingletonMonoBehaviourFast<SerialCodeListView>
    {
        /// <summary>
        /// 配置位置調整を行う[UIGrid]
        /// </summary>
        [SerializeField]
        private UIGrid _uiGrid;

        /// <summary>
        /// ScrollViewの親パネル。Dragの処理に利用。
        /// </summary>
        [SerializeField]
        private GameObject _uiScrollPanel;

        /// <summary>
        /// シリアル情報が配置されていない場合の表示を行うLabel
        /// </summary>
        [SerializeField] 
        private GameObject _nonSerialCodeLabel;


        private float _i = 1f;
        public float _adustAnimationModal = 4f;

        /// <summary>
        /// シリアルを受け取る箱を作成する処理を記述
        /// </summary>
        public void Init()
        {
            // A null serial_info leaves the label and grid untouched; an empty list only shows the
            // label and creates no panels.
            if(MainQuestViewManager.UserQuestLocalData.serial_info!=null)
            {
                if (MainQuestViewManager.UserQuestLocalData.serial_info.Count > 0)
                {
                    if (_nonSerialCodeLabel != null)
                    {
                        _nonSerialCodeLabel.SetActive(false);
                    }
                }
                else if (_nonSerialCodeLabel != null)
                {
                    _nonSerialCodeLabel.SetActive(true);
                }
            
                //現在持っているシリアルキー分だけパネルを生成。
                foreach (var serialInfo in MainQuestViewManager.UserQuestLocalData.serial_info)
                {
                    // Panels are named after serial_id, given unit scale and a placeholder
                    // position under _uiGrid. The data is then written through
                    // SerialCodeItem.Init, and _uiGrid is enabled after each one is added.
                    GameObject factStoryPanel = Instantiate(Resources.Load("Prefab/ScrollView/96_SerialCodePanel"),
                        Vector3.zero, Quaternion.identity) as GameObject;

                    //名前付けを行う（デバック用）
                    factStoryPanel.name = serialInfo.serial_id;

                    Transform single_ = factStoryPanel.transform;
                    single_.parent = _uiGrid.transform;
                    single_.localScale = new Vector3(1f, 1f, 1f);
                    single_.localPosition = new Vector3(1f, 1f, 1f);

                    //[SerialCodeItem]のInitを使って情報の上塗りを行う。
                    factStoryPanel.GetComponent<SerialCodeItem>().Init(serialInfo);

                    if (_uiGrid)
                    {
                        _uiGrid.enabled = true;
                    }
                }
            }
        }
    }
}
