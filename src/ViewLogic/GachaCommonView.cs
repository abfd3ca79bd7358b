/*
 * Builds the gacha selection list under _gachaList from GachaLoad data, one prefab panel per
 * gacha_info entry, with the first as a top panel and the rest stacked downward. Each entry's
 * gacha groups become numbered buttons on its panel through GachaSelectButton. A button's image
 * name comes from the server, or is derived from the group's type, event flag, execution count and
 * first-draw flag.
 */
using UnityEngine;
using Api;
using static Api.GachaEntity;
using Helper;
using ButtonManager;


namespace ViewLogic{
    public class GachaCommonView : SingletonMonoBehaviourFast<GachaCommonView>{

        //ギャチャリストのフォルダ
		[SerializeField]
		private GameObject _gachaList;

        /// <summary>
        /// A null argument builds nothing.
        /// </summary>
        public void Init(GachaLoad _userGachaLocalData){
            if(_userGachaLocalData != null){
                int bannerCount = 0;
                int gachaCount = 0;
                // btnCount numbers buttons from 1 within one panel and is reset for each entry
                // below.
                int btnCount = 1;

                string btnName = string.Empty;

                foreach(var contentsData in _userGachaLocalData.gacha_info){
                    GameObject gachaObj;

                    // Only the first entry gets the top panel at y 70, and it gets no banner call.
                    if(bannerCount == 0){

                        gachaObj = Instantiate(Resources.Load("Prefab/ScrollView/61_GachaViewTopPanel")) as GameObject;

                        gachaObj.transform.parent = _gachaList.transform;
                        gachaObj.transform.localPosition = new Vector3(0,70,0);
                        gachaObj.transform.localScale = new Vector3(1,1,1);

                    }else{

                        gachaObj = Instantiate(Resources.Load("Prefab/ScrollView/61_GachaViewPanel")) as GameObject;

                        gachaObj.transform.parent = _gachaList.transform;
                        // gachaCount counts only non-top panels, so the second entry sits at y
                        // -120, the third at -120 - 190 = -310, and so on.
                        gachaObj.transform.localPosition = new Vector3(0,-120 - gachaCount * 190,0);
                        gachaObj.transform.localScale = new Vector3(1, 1, 1);

                        // The banner uses the first group's screen_id, so every non-top entry
                        // needs at least one gacha group.
                        gachaObj.GetComponent<GachaSelectButton>().SetBanner(contentsData.gacha_group[0].screen_id);
                        gachaCount ++;
                    }

                    gachaObj.GetComponent<GachaSelectButton>().SetPosition(contentsData.gacha_group.Count);

                    btnCount = 1;

                    foreach(Api.GachaEntity.GachaGroup gachaInfo in contentsData.gacha_group){
                        gachaObj.GetComponent<GachaSelectButton>().SetDescription(gachaInfo.description);

                        // Only an exactly empty limit_date skips the call; any other value, null
                        // included, is passed on with its position.
                        if(gachaInfo.limit_date != string.Empty){
                            gachaObj.GetComponent<GachaSelectButton>().SetLimitDate(gachaInfo.limit_date, gachaInfo.limit_date_position);
                        }

                        gachaObj.GetComponent<GachaSelectButton>().SetObjectName(btnCount, gachaInfo.gacha_group_id,
                                                                                           gachaInfo.gacha_id);
                                                                                           
                        // A server button_name is used as is; otherwise type "1" with event_flag
                        // "1" gives event_button, type "2" gives unit_button, type "3" gives
                        // weapon_button, and anything else gives gacha_button.
                        if(gachaInfo.button_name != null){
                            btnName = gachaInfo.button_name;
                        }else{
                            //ボタンの通常
                            btnName = "gacha_button";

                            //ボタンの種類を指定
                            if(gachaInfo.gacha_type_id == 1.ToString() && gachaInfo.event_flag == 1.ToString()){
                                //イベント
                                btnName = "event_button";
                            }else if(gachaInfo.gacha_type_id == 2.ToString()){
                                //ソウル
                                btnName = "unit_button";
                            }else if(gachaInfo.gacha_type_id == 3.ToString()){
                                //ウエポン
                                btnName = "weapon_button";
                            }

                            //ボタンのループ有無
                            if(gachaInfo.exec_count != 1.ToString()){
                                //ループ
                                btnName += "_loop";

                                //アドフェスチケットだったら
                                if(gachaInfo.gacha_type_id == 1.ToString() && gachaInfo.first_flag == 1.ToString()){
                                    // This replaces the whole name, but only for type "1" groups
                                    // whose exec_count is not "1" and whose first_flag is "1". For
                                    // example, type "2" with exec_count "10" gives
                                    // "unit_button_loop". Type "1" with event_flag "0", first_flag
                                    // "1" and exec_count "10" gives "gacha_button_first".
                                    btnName = "gacha_button_first";
                                }
                            }
                        }

                        // The same btnCount given to SetObjectName ties this image to that button.
                        gachaObj.GetComponent<GachaSelectButton>().SetButtonImage(btnCount, btnName);

                        btnCount ++;
                    }

                    bannerCount ++;
                }
            }
        }
    }
}
