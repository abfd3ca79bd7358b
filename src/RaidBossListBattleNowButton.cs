/*
 * Represents one row for a raid battle still in progress, built from either a player battle list
 * or an all-user battle list. Both Init overloads fill the labels, store the raid id, the group id
 * and the all-user flag, set up the HP gauge and load the group's panel image from a local file.
 * SetDepth layers the row and shows the gauge and rank only on the head row. A click starts a
 * battle request, and the isHttpFin coroutine waits for the HTTP call and content downloads. It
 * then opens the combat ready screen with the stored flag and hides both the raid list view and
 * the raid home.
 */
using Api;
using ButtonManager;
using Helper;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ViewLogic;

public class RaidBossListBattleNowButton : MonoBehaviour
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
    private GameObject _last_time;
    [SerializeField]
    private GameObject _hpGauge;
    [SerializeField]
    private GameObject _rank;

    private int _ListIndex;
    private GameObject obj;
    private string _raidID;
    private string raidGroupID;
    /// <summary>
    /// Comes from the caller through the Init argument and is passed to RaidCombatReadyManager.Init
    /// once loading ends.
    /// </summary>
    private bool _isAllUserEventPanel;

    public void Init(RaidBossEntity.BattleList list, int index, bool alluserevent=false)
    {
        // レイドID
        _ListIndex = index;
        _raid_id.GetComponent<UILabel>().text       = list.raid_id;
        _monster_id.GetComponent<UILabel>().text    = list.monster_id;
        _join_count.GetComponent<UILabel>().text    = list.join_count;
        _monster_hp.GetComponent<UILabel>().text    = list.monster_hp;
        _rank.GetComponent<UILabel>().text          = list.rank;
        _raidID = list.raid_id;
        _isAllUserEventPanel = alluserevent;

        // The gauge receives current HP, max HP and the join count with a "人" suffix. For example,
        // a join count of "12" becomes "12人".
        _hpGauge.GetComponent<BattleRaidBossNowBattleHPPanel>().Init(list.monster_hp, list.monster_max_hp, list.join_count + "人");

        raidGroupID = list.raid_group_id;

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

    public void Init(RaidBossEntity.AllUserBattleList list, int index, bool alluserevent = false)
    {
        // レイドID
        _ListIndex = index;
        _raid_id.GetComponent<UILabel>().text = list.raid_id;
        _monster_id.GetComponent<UILabel>().text = list.monster_id;
        _join_count.GetComponent<UILabel>().text = list.join_count;
        _monster_hp.GetComponent<UILabel>().text = list.monster_hp;
        // In this overload the rank text is written into the _last_time label, and the _rank label
        // keeps whatever it had.
        _last_time.GetComponent<UILabel>().text = list.rank;
        _raidID = list.raid_id;
        _isAllUserEventPanel = alluserevent;

        Debug.LogWarning("raidid" + list.raid_id);
        Debug.LogWarning("monsterid" + list.monster_id);

        _hpGauge.GetComponent<BattleRaidBossNowBattleHPPanel>().Init(list.monster_hp, list.monster_max_hp, list.join_count + "人");

        raidGroupID = list.raid_group_id;

        string filePath = ContentsHandler.CriLocalFilePath(list.raid_group_id, ((int)UnitMotionType.RaidPanelImage).ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidPanelImage.ToString());
        // Returning here skips the gauge hide below, so an all-user row without a local image
        // keeps its gauge active.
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
        // The gauge is hidden only after a successful image load. A later SetDepth call with
        // headIndex true shows it again.
        _hpGauge.SetActive(false);
    }

    public void SetDepth(int depth, bool headIndex)
    {
        _raid_id.GetComponent<UILabel>().depth      = depth + 1;
        _last_time.GetComponent<UILabel>().depth    = depth + 1;
        _join_count.GetComponent<UILabel>().depth   = depth + 1;
        _monster_hp.GetComponent<UILabel>().depth   = depth + 1;
        _monster_id.GetComponent<UILabel>().depth   = depth + 1;
        _goSprite.GetComponent<UISprite>().depth    = depth + 2;
        _rank.GetComponent<UILabel>().depth         = depth + 1;
        // The head row shows the gauge and rank and passes the base depth to the gauge so it can
        // layer itself. Other rows hide both.
        if (headIndex)
        {
            _hpGauge.SetActive(true);
            _hpGauge.GetComponent<BattleRaidBossNowBattleHPPanel>().SetDepth(depth);
            _rank.SetActive(true);
        }
        else
        {
            _hpGauge.SetActive(false);
            _rank.SetActive(false);
        }
    }

    public void OnClick()
    {

        CriSoundManager.sePlayCue(9101);
        RaidCombatReadyManager._fileID = raidGroupID;
        // This uses the stored raid id rather than reading the label back, as the finish button
        // does.
        new RaidBossBattleApplication(_raidID);
        StartCoroutine(isHttpFin());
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
        // Yielding a bool waits one frame, so the request state is polled once per frame.
        while (!RaidBossBattleApplication.isHttpFin())
        {
            yield return RaidBossBattleApplication.isHttpFin();
        }

        GameObject obj = GameObject.FindGameObjectWithTag("ContentDownloadEngine");
        if (obj != null)
        {
            //コンテンツダウンロード
            obj.GetComponent<ContentDownloadEngine>().MultipleDownload(RaidBossBattleApplication._localData.contents_list);
            while (!ContentDownloadEngine._isLoadFin)
            {
                yield return ContentDownloadEngine._isLoadFin == res;
            }
            // The static download flag is reset, so the next wait does not pass at once.
            ContentDownloadEngine._isLoadFin = false;
        }
        RaidBossButtonManager.Instance.GetUICamera().enabled = true;
        loadObj.GetComponent<ApiLoadingView>().SetSelfDestroyObject();
        // The all-user flag given to Init decides how the combat ready screen is initialised. The
        // screen is initialised before it is activated.
        RaidBossButtonManager.Instance.GetRaidCombatReady().GetComponent<RaidCombatReadyManager>().Init(_isAllUserEventPanel);
        RaidBossView.Instance.gameObject.SetActive(false);
        RaidBossButtonManager.Instance.GetRaidCombatReady().SetActive(true);
        RaidBossView.Instance._DragDisable = true;

        RaidBossButtonManager.Instance.GetRaidCombatReady().GetComponent<RaidCombatReadyManager>()._rankingCreate = true;
        // Unlike the finish button, this also hides the raid home after the ready screen is shown.
        RaidBossButtonManager.Instance.GetRaidHome().SetActive(false);
    }
}
