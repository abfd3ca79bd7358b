/*
 * Represents one raid group list entry. Init fills the date and file id labels, then loads the
 * group's panel image from a local file into a new texture. SetDepth layers the labels and the go
 * sprite above a base depth. A click closes the group list and asks RaidBossView to build the
 * panel list for this entry's index.
 */
using Api;
using Helper;
using UnityEngine;
using ViewLogic;

public class RaidBossGroupListButtonManager : MonoBehaviour
{
    [SerializeField]
    private GameObject _panelSprite;
    [SerializeField]
    private GameObject _goSprite;

    [SerializeField]
    private GameObject _lastDate;
    [SerializeField]
    private GameObject _file_id;

    private GameObject obj;

    private int _listIndex;

    public void Init( RaidBossEntity.RaidGroupList list, int index )
    {
        _listIndex = index;
        _lastDate.GetComponent<UILabel>().text    = list.last_date;
        _file_id.GetComponent<UILabel>().text     = list.file_id;

        string filePath = ContentsHandler.CriLocalFilePath(list.raid_group_id, ((int)UnitMotionType.RaidPanelImage).ToString(), RaidBossViewManager._raidBossLocalData.contents_list, UnitMotionType.RaidPanelImage.ToString());
        // An empty path means the image is not on the device. The entry keeps its labels but gets
        // no texture, and the log reads raid_group_list[index], so index must be valid there.
        if (filePath == string.Empty)
        {
            Debug.Log("targetpanel loadCancel = " + RaidBossViewManager._raidBossLocalData.raid_group_list[index].file_id);
            return;
        }

        // The 4x4 size is only a starting point, because LoadImage resizes the texture to the
        // decoded image. Apply(true, true) uploads it and drops the CPU-side copy.
        Texture2D tex = new Texture2D(4, 4, Helper.TextureFormatHelper.TextureFormat(), false, false);
        byte[] _buf = null;
        _buf = ContentsHandler.GetBinaryLocalLoad(filePath);
        tex.LoadImage(_buf);
        tex.Apply(true, true);

        _panelSprite.GetComponent<UITexture>().mainTexture = tex;
    }

    public void SetDepth( int depth )
    {
        _lastDate.GetComponent<UILabel>().depth = depth + 1;
        _file_id.GetComponent<UILabel>().depth = depth + 1;
        _goSprite.GetComponent<UISprite>().depth = depth + 2;
    }

    private void OnClick()
    {
        Debug.Log(gameObject.transform.root);
        Debug.Log(this.transform.parent.parent.parent.name);

        CriSoundManager.sePlayCue(9101);

        RaidBossView.Instance._ListGropShow = false;
        RaidBossView.Instance.CreatePanelList(0, _listIndex);
    }
}
