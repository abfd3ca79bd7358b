/*
 * Sets up an event quest banner button and decides what a click on it does. Init shows the banner
 * from locally stored contents or queues a download for it. When display_flag is "0" it greys the
 * banner out and keeps that flag; otherwise it shows the new marker if any quest has status "1".
 * It then writes the last date into the remaining time label. OnClick treats this object's name as
 * the event story id. With the default flag it opens quest selection directly. Otherwise it fills
 * the quest panel header from the matching event_info entry and asks for ticket confirmation when
 * that event's ticket is open.
 */
using Api;
using UnityEngine;
using ViewLogic;
using Helper;

namespace ButtonManager
{
    public class EventQuestSelectButton : MonoBehaviour
    {
        [SerializeField]
        private UITexture _bannerTexture;
        [SerializeField]
        private GameObject _remainingTime;
        [SerializeField]
        private GameObject _labelBg;
        [SerializeField]
        private GameObject _newStatusSprite;

        /// <summary>
        /// Only the "0" branch of Init changes this value. Any other display flag, or a button
        /// whose Init never ran, therefore opens quest selection directly on click.
        /// </summary>
        private string displayFlag = "1";


        public void Init( QuestInfoEntity.EventInfo eInfo)
        {
            if (eInfo != null)
            {
                if (_bannerTexture != null)
                {
                    // A null result means the banner is not available locally, so the download
                    // engine is handed the banner object as its target instead.
                    Texture2D banner_texture = ContentsHandler.UnitTextueMaterial(
                    eInfo.banner_id,
                    321.ToString(),
                    MainQuestViewManager.UserQuestLocalData.contents_list,
                    0, 0,
                    0,
                    string.Empty
                    );
                    if(banner_texture != null )
                    {
                        _bannerTexture.GetComponent<UITexture>().mainTexture = banner_texture;
                    }
                    else
                    {
                        ContentDownloadEngine.Instance.TexureLoadSet(
                            eInfo.banner_id,
                            321,
                            MainQuestViewManager.UserQuestLocalData.contents_list,
                            _bannerTexture.gameObject,
                            string.Empty
                            );
                    }

                    // Closed-looking events hide the new marker, show the label background, tint
                    // the banner gray and move the remaining time label to (-120, -20, 0).
                    if (eInfo.display_flag == "0")
                    {
                        _newStatusSprite.SetActive(false);
                        _labelBg.SetActive(true);
                        _bannerTexture.GetComponent<UITexture>().color = Color.gray;
                        _remainingTime.transform.localPosition = new Vector3(-120, -20, 0);
                        displayFlag = eInfo.display_flag;
                    }
                    else
                    {
                        bool hasNewQuest = false;
                        // The loop stops at the first quest with status "1". An empty quest list
                        // leaves the marker hidden.
                        foreach( Api.QuestInfoEntity.EventQuestList data in eInfo.quest_list)
                        {
                            if(data.status == "1")
                            {
                                hasNewQuest = true;
                                _newStatusSprite.SetActive(true);
                                break;
                            }
                        }

                        if(hasNewQuest == false)
                        {
                            _newStatusSprite.SetActive(false);
                        }
                    }
                }

                // This runs outside the banner check, so the date label is set even when no banner
                // texture is assigned.
                _remainingTime.GetComponent<UILabel>().text = eInfo.last_date;
            }
            else
            {
                Debug.LogError(this.GetType().FullName + "データ[QuestInfoEntity.QuestList]がない！場合の異常系");
            }
        }

        private void OnClick()
        {
            CriSoundManager.sePlayCue(9105);
            // The object's name must equal an event_story_id in event_info, or the ticket path
            // finds nothing.
            string storyId = this.gameObject.name;

            if (displayFlag == "1")
            {
                QuestPanelView.Instance.QuestSelectInit(storyId, true);
            }
            else
            {
                // チケットを所有しているかの判定を行う
                bool isTicket = false;
                string itemID = "0";
                // The header is cleared first, so a story without a large banner texture does not
                // keep the previous event's header image.
                QuestPanelView.Instance.GetHeaderBgObject().GetComponent<UITexture>().mainTexture = null;
                foreach (var data in MainQuestViewManager.UserQuestLocalData.event_info)
                {
                    if (storyId == data.event_story_id)
                    {
                        Texture2D tex;
                        //タイトル用の特殊な画像名になっているので、検知させるための対象ファイル名の再生成
                        tex = ContentsHandler.UnitTextueMaterial(
                            data.banner_id + "_l",
                            321.ToString(),
                            MainQuestViewManager.UserQuestLocalData.contents_list,
                            0, 0,
                            0,
                            string.Empty
                            );

                        if (tex != null)
                        {
                            QuestPanelView.Instance.GetHeaderBgObject().GetComponent<UITexture>().mainTexture = tex;
                        }
                        QuestPanelView.Instance.GetHeaderTitleObject().GetComponent<UILabel>().text = data.event_story_title;

                        // If several entries share this story id, the ticket flag stays set once
                        // any of them is open, and itemID comes from the last open match.
                        if (data.ticket_open_flag == "1")
                        {
                            isTicket = true;
                            itemID = data.item_id;
                        }
                    }
                }
                // Both conditions are needed because "0" is the starting value of itemID. Without
                // an open ticket, a click on a greyed event does nothing beyond updating the
                // header.
                if (isTicket == true && itemID != "0")
                {
                    QuestPanelView.Instance.TicketConfirm(storyId, itemID);
                }
            }
        }
    }
}
