/*
 * Represents one raid boss row that a player can summon. Init shows the required level, boss name
 * and monster id, stores the group id and the required level as an integer, loads the panel image
 * and hides the rank. OnClick compares the first user_info entry's level with that requirement. A
 * high enough level starts a summon request and the isHttpFin coroutine; a lower level shows a
 * popup. After the HTTP call the coroutine restores input and branches on the error data. With no
 * error it opens the summon and deck screens, with code "1000" it shows the error message with a
 * callback, and with any other code it reloads the raid boss scene through the loading scene.
 */
using Api;
using ButtonManager;
using Helper;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ViewLogic;

public class RaidBossListButtonManager : MonoBehaviour
{
    [SerializeField]
    private GameObject _panelSprite;
    [SerializeField]
    private GameObject _goSprite;

    [SerializeField]
    private GameObject _monster_id;
    [SerializeField]
    private GameObject _level;
    [SerializeField]
    private GameObject _bossName;
    [SerializeField]
    private GameObject _rank;

    private int _ListIndex;
    private GameObject obj;
    private string _fileID;
    private int _enoughLV;

    public void Init(RaidBossEntity.RaidList list, int index, string file_id)
    {
        _ListIndex = index;
        _level.GetComponent<UILabel>().text     = "必要レベル " + list.chara_lv;
        _bossName.GetComponent<UILabel>().text  = list.monster_name;
        _monster_id.GetComponent<UILabel>().text = list.monster_id;
        _fileID = list.raid_group_id;
        // int.Parse throws on text that is not an integer. For example, a chara_lv of "30" gives a
        // requirement of 30, which a user level of "29" fails and "30" passes.
        _enoughLV = int.Parse(list.chara_lv);
        _rank.GetComponent<UILabel>().text      = list.rank;

        string filePath = ContentsHandler.CriLocalFilePath(list.raid_group_id, ((int)UnitMotionType.RaidPanelImage).ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidPanelImage.ToString());
        if (filePath == string.Empty)
        {
            Debug.Log("targetpanel loadCancel = " + list.raid_group_id);
            return;
        }

        Texture2D tex = new Texture2D(4, 4, Helper.TextureFormatHelper.TextureFormat(), false, false);
        byte[] _buf = null;
        _buf = ContentsHandler.GetBinaryLocalLoad(filePath);
        tex.LoadImage(_buf);
        tex.Apply(true, true);

        _panelSprite.GetComponent<UITexture>().mainTexture = tex;
        // The rank is hidden only after a successful image load. SetDepth with headIndex true
        // shows it again, so the call order decides what the player sees.
        _rank.SetActive(false);
    }

    public void SetDepth( int depth, bool headIndex )
    {
        _bossName.GetComponent<UILabel>().depth     = depth + 1;
        _rank.GetComponent<UILabel>().depth         = depth + 1;
        _level.GetComponent<UILabel>().depth        = depth + 1;
        _monster_id.GetComponent<UILabel>().depth   = depth + 1;
        _goSprite.GetComponent<UISprite>().depth    = depth + 2;
        if (headIndex)
        {
            _rank.SetActive(true);
            _level.SetActive(true);
        }
        else
        {
            _rank.SetActive(false);
            _level.SetActive(false);
        }
    }

    private void OnClick()
    {
        // user_info must hold at least one entry, and its lv must parse as an integer.
        if (int.Parse(RaidBossViewManager._raidBossLocalData.user_info[0].lv) >= _enoughLV)
        {
            CriSoundManager.sePlayCue(9101);
            RaidSummonManager._fileID = _fileID;
            new RaidBossSummonApplication(_monster_id.GetComponent<UILabel>().text);
            StartCoroutine(isHttpFin());
        }
        else
        {
            string _popupType = "1_PopUp1Choice";
            string _massageTitle = "確認";
            NguiPopupHelper commonPopup = new NguiPopupHelper();
            // No callback name is given, so this popup only informs the player.
            commonPopup.CommonPopUpHelper(_massageTitle, "必要なレベルに達していません", this.gameObject, null, string.Empty, string.Empty, _popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
        }
    }

    private IEnumerator isHttpFin()
    {
        bool res = true;
        if (RaidBossButtonManager.Instance.GetUICamera() == null)
        {
            Debug.LogError("コンポーネントがないですよ");
        }
        RaidBossButtonManager.Instance.GetUICamera().enabled = false;

        GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
        loadObj.transform.localPosition = new Vector3(loadObj.transform.localPosition.x, loadObj.transform.localPosition.y - 20.0f, loadObj.transform.localPosition.z);
        while (!RaidBossSummonApplication.isHttpFin())
        {
            yield return RaidBossSummonApplication.isHttpFin();
        }

        // Input is restored and the loading view removed before the error check, so the content
        // download below runs with the camera already enabled.
        RaidBossButtonManager.Instance.GetUICamera().enabled = true;
        loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();

        // ----------------------------------------
        // エラー判定処理もろもろ
        if (RaidBossSummonApplication._errorData == null)
        {
            // Without a tagged download engine, the summon screens open without waiting for
            // downloads.
            GameObject obj = GameObject.FindGameObjectWithTag("ContentDownloadEngine");
            if (obj != null)
            {
                //コンテンツダウンロード
                obj.GetComponent<ContentDownloadEngine>().MultipleDownload(RaidBossSummonApplication._localData.contents_list);
                while (!ContentDownloadEngine._isLoadFin)
                {
                    yield return ContentDownloadEngine._isLoadFin == res;
                }
                ContentDownloadEngine._isLoadFin = false;
            }
            RaidBossView.Instance.gameObject.SetActive(false);
            RaidBossButtonManager.Instance.GetRaidSummon().GetComponent<RaidSummonManager>().Init();
            RaidBossButtonManager.Instance.GetDeckList().SetActive(true);
            RaidDeckListManager.Instance.InitOnSummonList();

            RaidBossButtonManager.Instance.GetRaidSummon().SetActive(true);
            // The monster id is taken from the label and stored only after the summon screen has
            // been initialised and activated.
            RaidSummonManager._monster_id = _monster_id.GetComponent<UILabel>().text;
        }
        else if (RaidBossSummonApplication._errorData.errorCode == "1000") 
        {

            string _popupType = "1_PopUp1Choice";
            string _massageTitle = "確認";

            NguiPopupHelper commonPopup = new NguiPopupHelper();
            // The callback is passed by name with this object as its target, so renaming
            // ExitTimeCallBack would break the popup's action.
            commonPopup.CommonPopUpHelper(_massageTitle, RaidBossSummonApplication._errorData.errorMsg, this.gameObject, null, "ExitTimeCallBack", string.Empty, _popupType, "O K", "キャンセル", NguiPopupHelper.COMMON_POPUP_ANIMATION_ID.SCALING);
        }
        else
        {
            // Stores the current scene as the "before" key and "09_RaidBoss" as the "after" key,
            // then loads "99_Loading", which reloads the raid boss scene through the loading
            // scene.
            Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
            Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "09_RaidBoss");
            SceneManager.NextSceneRedirect("99_Loading");
        }
        // Runs after every branch, including the scene redirect.
        RaidBossView.Instance._DragDisable = true;


    }

    /// <summary>
    /// Performs the same redirect as the general error branch. The "1000" popup reaches it through
    /// its callback name.
    /// </summary>
    private void ExitTimeCallBack()
    {
        Extention.CommonPlayerPrefs.CommonSetString("SCENE_BEFORE_QUEUE_SAVE_KEY", Application.loadedLevelName);
        Extention.CommonPlayerPrefs.CommonSetString("SCENE_AFTER_QUEUE_SAVE_KEY", "09_RaidBoss");
        SceneManager.NextSceneRedirect("99_Loading");
    }
}
