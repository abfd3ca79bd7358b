/*
 * Represents one row for a finished raid battle, built from either a player finish list or an
 * all-user finish list. Both Init overloads fill the same labels, remember the raid group id,
 * record which kind of row this is and load the group's panel image from a local file. SetDepth
 * layers the row and shows the finish date and rank only on the head row. For all-user rows it
 * never shows the rank. A click starts a battle request for the shown raid id, and the isHttpFin
 * coroutine waits for the HTTP call and then for content downloads before swapping the raid list
 * view for the combat ready screen.
 */
using Api;
using ButtonManager;
using Helper;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ViewLogic;

public class RaidBossListBattleFinishButton : MonoBehaviour 
{
    [SerializeField]
    private GameObject _panelSprite;
    [SerializeField]
    private GameObject _goSprite;

    [SerializeField]
    private GameObject _raid_id;
    [SerializeField]
    private GameObject _monster_id;
    [SerializeField]
    private GameObject _monster_hp;
    [SerializeField]
    private GameObject _join_count;
    [SerializeField]
    private GameObject _rank;
    [SerializeField]
    private GameObject _finishDate;

    private int _ListIndex;
    private GameObject obj;
    private string _GroupID;

    /// <summary>
    /// Set by both Init overloads and read in SetDepth, so Init must run before SetDepth.
    /// </summary>
    private bool _allUserFinishPanel;

    public void Init( RaidBossEntity.FinishList list, int index)
    {
        // レイドID
        _allUserFinishPanel = false;
        _ListIndex = index;
        _raid_id.GetComponent<UILabel>().text       = list.raid_id;
        _monster_id.GetComponent<UILabel>().text    = list.monster_id;
        _join_count.GetComponent<UILabel>().text    = list.join_count;
        _monster_hp.GetComponent<UILabel>().text    = list.monster_hp;
        _rank.GetComponent<UILabel>().text          = list.rank;
        _finishDate.GetComponent<UILabel>().text    = list.finish_date;
        _GroupID = list.raid_group_id;

        string filePath = ContentsHandler.CriLocalFilePath(list.raid_group_id, ((int)UnitMotionType.RaidPanelImage).ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidPanelImage.ToString());
        // Without a local image file the row returns early. Its labels and group id are still set,
        // so a click still works.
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
    }

    public void Init(RaidBossEntity.AllUserBattleFinishList list, int index)
    {
        // レイドID
        _allUserFinishPanel = true;
        _ListIndex = index;
        _raid_id.GetComponent<UILabel>().text = list.raid_id;
        _monster_id.GetComponent<UILabel>().text = list.monster_id;
        _join_count.GetComponent<UILabel>().text = list.join_count;
        _monster_hp.GetComponent<UILabel>().text = list.monster_hp;
        _rank.GetComponent<UILabel>().text = list.rank;
        _finishDate.GetComponent<UILabel>().text = list.finish_date;
        _GroupID = list.raid_group_id;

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
    }

    public void SetDepth(int depth , bool headIndex = false)
    {
        _raid_id.GetComponent<UILabel>().depth      = depth + 1;
        _rank.GetComponent<UILabel>().depth         = depth + 1;
        _join_count.GetComponent<UILabel>().depth   = depth + 1;
        _monster_hp.GetComponent<UILabel>().depth   = depth + 1;
        _monster_id.GetComponent<UILabel>().depth   = depth + 1;
        _goSprite.GetComponent<UISprite>().depth    = depth + 2;
        _finishDate.GetComponent<UILabel>().depth   = depth + 1;

        // Only the head row shows the finish date and rank. Every other row hides both.
        if (headIndex)
        {
            _finishDate.SetActive(true);
            _rank.SetActive(true);
        }
        else
        {
            _finishDate.SetActive(false);
            _rank.SetActive(false);
        }
        // This check runs after the head check, so an all-user row hides its rank even when it is
        // the head row.
        if (_allUserFinishPanel)
        {
            _rank.SetActive(false);
        }
    }

    private void OnClick()
    {
        CriSoundManager.sePlayCue(9101);
        // The group id goes into a static field of RaidCombatReadyManager before the request
        // starts, and the later Init call there is made after this.
        RaidCombatReadyManager._fileID = _GroupID;

        // The raid id is read back from the label that Init filled from list.raid_id. The
        // application object is not kept, and its progress is polled through the static isHttpFin.
        new RaidBossBattleApplication(_raid_id.GetComponent<UILabel>().text);
        StartCoroutine(isHttpFin());
    }

    private IEnumerator isHttpFin()
    {
        bool res = true;
        if (RaidBossButtonManager.Instance.GetUICamera() == null)
        {
            Debug.LogError("コンポーネントがないですよ");
        }
        // The UI camera stays disabled until the HTTP call and downloads finish. It is re-enabled
        // just before the loading view is removed.
        RaidBossButtonManager.Instance.GetUICamera().enabled = false;

        GameObject loadObj = Instantiate(Resources.Load("Prefab/Loading/ApiLoading"), Vector3.zero, Quaternion.identity) as GameObject;
        loadObj.transform.localPosition = new Vector3(loadObj.transform.localPosition.x, loadObj.transform.localPosition.y - 20.0f, loadObj.transform.localPosition.z);
        // Yielding a bool only waits one frame, so this polls the request state once per frame.
        while (!RaidBossBattleApplication.isHttpFin())
        {
            yield return RaidBossBattleApplication.isHttpFin();
        }

        // The download engine is found by tag. Without it, the download wait is skipped and the
        // screen switch happens right after the HTTP call.
        GameObject obj = GameObject.FindGameObjectWithTag("ContentDownloadEngine");
        if (obj != null)
        {
            //コンテンツダウンロード
            obj.GetComponent<ContentDownloadEngine>().MultipleDownload(RaidBossBattleApplication._localData.contents_list);
            while (!ContentDownloadEngine._isLoadFin)
            {
                yield return ContentDownloadEngine._isLoadFin == res;
            }
            // The static finish flag is reset after use, so the next download wait starts from
            // false instead of passing at once.
            ContentDownloadEngine._isLoadFin = false;
        }
        RaidBossButtonManager.Instance.GetUICamera().enabled = true;
        loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
        // Finished battles always initialise the combat ready screen with false, before the list
        // view is hidden and that screen is shown.
        RaidBossButtonManager.Instance.GetRaidCombatReady().GetComponent<RaidCombatReadyManager>().Init(false);
        RaidBossView.Instance.gameObject.SetActive(false);
        RaidBossButtonManager.Instance.GetRaidCombatReady().SetActive(true);
        RaidBossView.Instance._DragDisable = true;
        RaidBossButtonManager.Instance.GetRaidCombatReady().GetComponent<RaidCombatReadyManager>()._rankingCreate = true;
    }

}
