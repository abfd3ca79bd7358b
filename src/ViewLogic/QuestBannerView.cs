/*
 * Downloads the banner images listed in the quest data, keeps the ones that load, and shows one of
 * them, picked at random, as a panel under the banner list object. Start runs as a coroutine: it
 * clears old panels, fetches each banner URL in turn, then builds the first panel. OnCreateNext
 * then moves through the same list in order, wrapping back to the start, and adds a new panel at
 * the same local position. Both paths copy the banner type, the optional event story id and the
 * texture into the panel, so OnCreateNext depends on Start having finished with at least one
 * banner.
 */
using Api;
using Extention;
using Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ViewLogic
{
    /// <summary>
    /// クエスト：バナー用画面処理。
    /// </summary>
    public class QuestBannerView : SingletonMonoBehaviourFast<QuestBannerView>
    {

        /// <summary>
        /// Parent of every banner panel; Start removes any panels already under it before adding a
        /// new one.
        /// </summary>
        [SerializeField] private GameObject _bannerList;            //バナー画像情報を格納するリストのObject。
        /// <summary>
        /// Holds only the banners whose download succeeded, and its order is the order OnCreateNext
        /// steps through.
        /// </summary>
        private List<BannerInfo> _bannerInfoList;                   //バナー上の情報
        /// <summary>
        /// Index into _bannerInfoList of the banner shown last, kept between 0 and _bannerMaxCount
        /// - 1.
        /// </summary>
        private int _bannerNo;                                      //バナー上で表示させる情報
        /// <summary>
        /// Set to the loaded banner count in Start and used as the wrap point in OnCreateNext; it
        /// stays 0 if nothing loads.
        /// </summary>
        public int _bannerMaxCount;

        /// <summary>
        /// バナータイプを定義した列挙型。
        /// ガチャ：１、イベントクエスト：２、レイド：３、ステータス強化：４、設定・ガイド：５、編成・強化：６
        /// </summary>
        public enum BannerType
        {
            //ガチャ
            GACHA = 1,
            //イベントクエスト
            EVENT_QUEST,
            //レイドバトル
            RAID,
            //ステータス強化
            STATUS,
            //設定・ガイド
            GROW,
            //編成・強化
            STRENGTH,
        }

        /// <summary>
        /// サーバから受け取ったバナーデータを格納するクラス。
        /// </summary>
        public class BannerInfo
        {
            public string bannerTypeId = null;      //バナータイプ
            public string bannerUrl = null;         //バナーURL
            public string eventStoryId = null;      //もしイベントストーリーを指定する場合は、入ってる
            public Texture2D texture = null;        //画像情報
        }

        /// <summary>
        /// クエスト画面初期化処理。
        /// </summary>
        /// <returns>The start.</returns>
        private IEnumerator Start()
        {
            Debug.Log("QuestBannerView - Banner Create");
            //もしバナーが使われてたらの場合
            if (this._bannerList.transform.childCount > 0)
            {
                //使われたバナーの削除処理
                for (var i = 0; i < this._bannerList.transform.childCount; i++)
                {
                    // Destroy takes effect at the end of the frame, so childCount does not shrink
                    // during this loop and every old child is reached.
                    Destroy(this._bannerList.transform.GetChild(i).gameObject);
                }
            }

            this._bannerInfoList = new List<BannerInfo>();        //初期化

            //nullチェックする
            foreach (var bannerInfo in MainQuestViewManager.UserQuestLocalData.banner_list)
            {
                if (bannerInfo.banner_url != null)
                {
                    Debug.Log("QuestBannerView - URL : " + bannerInfo.banner_url);
                    // The full address is the contents base URL plus the banner's relative path,
                    // and each download is awaited before the next starts, so banners load one
                    // after another.
                    var www = new WWW(string.Format("{0}{1}",
                        ApiData.GetContentsDataURL("API_CONTENTS_REQUEST_URI"),
                        bannerInfo.banner_url));
                    yield return www;

                    // A failed download is left out, so the list can be shorter than banner_list
                    // and can even end up empty.
                    if (string.IsNullOrEmpty(www.error))
                    {
                        BannerInfo bannerEntity = new BannerInfo();
                        bannerEntity.bannerTypeId = bannerInfo.banner_type_id;
                        bannerEntity.bannerUrl = bannerInfo.banner_url;

                        //nullチェック
                        if (bannerInfo.event_story_id != null)
                        {
                            bannerEntity.eventStoryId = bannerInfo.event_story_id;
                        }
                        bannerEntity.texture = www.texture;
                        this._bannerInfoList.Add(bannerEntity);
                    }
                }
            }

            //バナーが存在したら
            if (0 < this._bannerInfoList.Count)
            {
                this._bannerMaxCount = this._bannerInfoList.Count;
                // Unity's integer Random.Range leaves out the upper bound, so with 3 banners the
                // first index shown is 0, 1 or 2.
                this._bannerNo = UnityEngine.Random.Range(0, this._bannerInfoList.Count);

                //バナーのオブジェクトを取ってくる
                GameObject bannerObject = Instantiate(Resources.Load("Prefab/Parts/10_1_Banner"), Vector3.zero, Quaternion.identity) as GameObject;
                //ランダムでバナー作成
                Transform trans = bannerObject.transform;
                trans.parent = this._bannerList.transform;
                trans.localScale = new Vector3(1, 1, 1);
                trans.localPosition = new Vector3(124, 0f, 0f);

                var bannerInfo = this._bannerInfoList[this._bannerNo];
                // The event story id is copied only when present, so otherwise the panel keeps its
                // own default.
                bannerObject.GetComponent<QuestBannerPanelView>()._bannerTypeId = bannerInfo.bannerTypeId;

                if (bannerInfo.eventStoryId != null)
                {
                    bannerObject.GetComponent<QuestBannerPanelView>()._eventStoryId = bannerInfo.eventStoryId;
                }

                bannerObject.GetComponent<UITexture>().mainTexture = bannerInfo.texture;
            }
        }

        /// <summary>
        /// 横にスライドした時のバナー作成処理。
        /// </summary>
        public void OnCreateNext()
        {
            //最大数までたどり着いたら再度1から表示
            if (this._bannerNo == this._bannerMaxCount - 1)
            {
                // With 3 banners, index 2 wraps to 0; any lower index moves up by one.
                this._bannerNo = 0;
            }
            else
            {
                this._bannerNo++;
            }

            //バナーのオブジェクトを取ってくる
            GameObject bannerObject = Instantiate(Resources.Load("Prefab/Parts/10_1_Banner"), Vector3.zero, Quaternion.identity) as GameObject;
            Transform trans = bannerObject.transform;
            trans.parent = this._bannerList.transform;
            trans.localScale = new Vector3(1, 1, 1);
            trans.localPosition = new Vector3(124, 0f, 0f);

            // Indexing here requires Start to have loaded at least one banner.
            var bannerInfo = this._bannerInfoList[this._bannerNo];
            bannerObject.GetComponent<QuestBannerPanelView>()._bannerTypeId = bannerInfo.bannerTypeId;

            if (bannerInfo.eventStoryId != null)
            {
                bannerObject.GetComponent<QuestBannerPanelView>()._eventStoryId = bannerInfo.eventStoryId;
                // Unlike Start, this path also names the panel after its event story id.
                bannerObject.name = bannerInfo.eventStoryId;
            }
            bannerObject.GetComponent<UITexture>().mainTexture = bannerInfo.texture;
        }
    }
}
