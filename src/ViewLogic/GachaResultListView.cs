/*
 * Runs the gacha result screen from GachaProductionController.UserGachaPullLocalData. Init lays
 * out one GachaResultPanel card per unit, or per weapon when there are no units, each sliding in
 * from the right. Update sets up the first card, and each card's OnActiveCount then calls
 * AddActiveCount to reveal the next. After the last card, AddFlashCount flashes cards in turn and
 * pauses on new ones until ReplayResult(false) resumes, while ReplayResult(true) skips later
 * pauses and delays. OnNextButton then turns every card, and CreatNextSetting rebuilds them one by
 * one as weapon faces.
 */
using System.Collections.Generic;
using UnityEngine;
using Api;
using static Api.GachaPullEntity;
using Helper;

namespace ViewLogic{
    public class GachaResultListView : SingletonMonoBehaviourFast<GachaResultListView>{

        //リザルトリストのフォルダ
		[SerializeField]
		private GameObject _resultList;

        [SerializeField]
		private GameObject _title;

        [SerializeField]
        private GameObject _bgSplash;

        [SerializeField]
        private GameObject _bgSplashReverse;

        [SerializeField]
        private GameObject _nextButton;

        [SerializeField]
        private GameObject _backButton;

        [SerializeField]
        private GameObject _moreButton;


		//詳細結果表示用
		private bool _detailScreen;
        /// <summary>
        /// Set by OnNextButton so the finished-flash branch of AddFlashCount does not run again.
        /// </summary>
        private bool _nextScreen;
        private bool _flipScreen;
        /// <summary>
        /// _skipFlag opens the skip path of ReplayResult once the first card starts flashing;
        /// _onSkipFlag records that skip was taken, so it happens once and later flashes lose their
        /// delay.
        /// </summary>
        private bool _skipFlag;
        private bool _onSkipFlag;

        //リザルト用リスト
		private List<ResultPanel> _resultObjList;

		//閃光を表示するオブジェクトのカウント
		private int _activeCount;

		//もう一度タップしたときに詳細を表示カウント
		private int _flashCount;

		//詳細カウント
		private int _rotationCount;

        //ガチャ結果のデータ
		private GachaPull _gachaResData;


        /// <summary>
        /// Starts only when the card list holds exec_count entries, which Init fills in one call.
        /// The _activeCount check limits this to the first card, because later cards come from
        /// AddActiveCount. exec_count must parse as an integer or this throws every frame.
        /// </summary>
        private void Update(){
			if(_gachaResData != null && _resultObjList != null && int.Parse(_gachaResData.exec_count) == _resultObjList.Count){
				if(_activeCount == 0){
					//createする
					CreateImageSetting(_resultObjList[_activeCount]);
					_activeCount ++;
				}
			}
		}

        //初期表示前の呼び出し
		public void Init(){
            
            //タイトルを表示
            _title.SetActive(true);

            // Counters and the _detailScreen, _nextScreen, _skipFlag and _onSkipFlag flags are
            // reset here for a new draw.
            _gachaResData = GachaProductionController.UserGachaPullLocalData;
			_resultObjList = new List<ResultPanel>();
			_activeCount = 0;
			_flashCount = 0;
			_rotationCount = 0;
			_detailScreen = false;
			_nextScreen = false;
			_skipFlag = false;
			_onSkipFlag = false;

			// unitCount is the card index for either list and drives both row and column.
			int unitCount = 0;

			//Unitが取得できたら
			if(_gachaResData.unit_list.Count != 0){

                // The default grid has 4 columns starting at x -105, y 125; exactly five results
                // switch to 3 columns starting at x -70, y 115.
                float posX = -105;
				float posY = 125;
				int maxVal = 4;

                if(_gachaResData.unit_list.Count == 5){
                    posX = -70f;
                    posY = 115;
                    maxVal = 3;
                }

				foreach(UnitList unitData in _gachaResData.unit_list){

					GameObject resultPanel = Instantiate(Resources.Load("Prefab/Parts/61_GachaResultPanel")) as GameObject;

                    resultPanel.GetComponent<GachaResultPanel>().SetBackground("result_jacket_" + unitData.rarity);
					// xval is the row and val the column; for a non-negative index, (unitCount +
					// maxVal) % maxVal equals unitCount % maxVal.
					int xval = (unitCount / maxVal);
					int val = (unitCount + maxVal) %  maxVal;

                    // With five results the second row holds two cards and starts at -35, so they
                    // sit centred under the three above; index 4 gives row 1, column 1, x -35 + 70
                    // = 35, y 115 - 115 = 0.
                    if(_gachaResData.unit_list.Count == 5){
                        if(xval == 1){
                            posX = -35;
                        }
                    }

					resultPanel.transform.parent = _resultList.transform;
					// Cards start 290 to the right of their slot and the tween slides them in;
					// with ten results, index 9 is row 2, column 1, starting at x 255 and ending
					// at x -105 + 70 = -35, y 125 - 230 = -105.
					resultPanel.transform.localPosition = new Vector3(posX + 290 + 70 * val,posY - 115 * xval, resultPanel.transform.localPosition.z);
					resultPanel.transform.localScale = new Vector3(1,1,1);

					TweenPosition tween = resultPanel.GetComponent<TweenPosition>();

					tween.from = new Vector3(posX + 290 + 70 * val,posY - 115 * xval, resultPanel.transform.localPosition.z);
					tween.to = new Vector3(posX + 70 * val,posY - 115 * xval, resultPanel.transform.localPosition.z);

					ResultPanel resultData = new ResultPanel();
					resultData.gameObject = resultPanel;

					//ソウルじゃなかったら(初ソウルはnewのまま)
					if(unitData.material_id == "0"){
						// A material_id of "0" marks the card new, and any other value marks it a
						// soul.
						resultData.newFlag = true;
					}else{
						resultData.soulFlag = true;

						//ウエポンで重複あったらnewを表示する
						if(_gachaResData.weapon_list.Count != 0 && _gachaResData.weapon_list[unitCount].material_id == "0"){
							// A soul unit is still new when the weapon at the same index has
							// material_id "0"; whenever weapon_list is not empty it is indexed by
							// the unit index, so it must be at least as long as unit_list.
							resultData.newFlag = true;
						}
					}

					_resultObjList.Add(resultData);

					unitCount ++;
				}

			}else if(_gachaResData.weapon_list.Count != 0){

                // Weapon cards use the same grid and slide, and are built only when unit_list is
                // empty.
                float posX = -105;
				float posY = 125;
				int maxVal = 4;

                if(_gachaResData.weapon_list.Count == 5){
                    posX = -70f;
                    posY = 115;
                    maxVal = 3;
                }
				
				foreach(WeaponList weaponData in _gachaResData.weapon_list){
					GameObject resultPanel = Instantiate(Resources.Load("Prefab/Parts/61_GachaResultPanel")) as GameObject;

                    resultPanel.GetComponent<GachaResultPanel>().SetBackground("result_jacket_" + weaponData.rarity);
					int xval = (unitCount / maxVal);
					int val = (unitCount + maxVal) %  maxVal;

                    if(_gachaResData.weapon_list.Count == 5){
                        if(xval == 1){
                            posX = -35;
                        }
                    }

					resultPanel.transform.parent = _resultList.transform;
					resultPanel.transform.localPosition = new Vector3(posX + 290 + 70 * val,posY - 115 * xval, resultPanel.transform.localPosition.z);
					resultPanel.transform.localScale = new Vector3(1,1,1);

					TweenPosition tween = resultPanel.GetComponent<TweenPosition>();

					tween.from = new Vector3(posX + 290 + 70 * val,posY - 115 * xval, resultPanel.transform.localPosition.z);
					tween.to = new Vector3(posX + 70 * val,posY - 115 * xval, resultPanel.transform.localPosition.z);

					ResultPanel resultData = new ResultPanel();
					resultData.gameObject = resultPanel;

					//ソウルじゃなかったら
					if(weaponData.material_id == "0"){
						// A weapon card is either soul or new, never both.
						resultData.newFlag = true;
					}else{
						resultData.soulFlag = true;
					}

					_resultObjList.Add(resultData);
					
					unitCount ++;
				}
					
			}else{
				Debug.LogError("Data not found");
			}
		}

        //List増産の呼び出し
		public void AddActiveCount(){
			// Sets up the card at _activeCount and advances the cursor; once all are revealed, the
			// first call made before any flash starts the flash sequence.
			if(_activeCount < _resultObjList.Count){
				CreateImageSetting(_resultObjList[_activeCount]);

				_activeCount ++;
			}else if(_resultObjList.Count == _activeCount && _flashCount == 0){
                
				AddFlashCount();
			}
		}

        //フラッシュのリスト増産で、countを増やして表示。フラッシュ終了したらリストの数が同じになったら終了
		public void AddFlashCount(){
            
            //画面が切り替わっていない場合
            if(_detailScreen != true){
                if(_flashCount < _resultObjList.Count){
				
                    // _flashCount is the cursor of the card being flashed and moves only when a
                    // card finishes its normal flash.
                    ResultPanel resultPanel = _resultObjList[_flashCount];
                    // Each card prefab needs BgFlash, BgFlashNew, TextureDetail and Soul children,
                    // since Transform.Find returns null for a missing child and .gameObject would
                    // then throw.
                    GameObject flashObj = resultPanel.gameObject.transform.Find("BgFlash").gameObject;


                    //最初の1行がフラッシュではない場合
                    if(flashObj.activeSelf == false){

                        //詳細を表示
                        GameObject detailObj = resultPanel.gameObject.transform.Find("TextureDetail").gameObject;

                        //次の結果が書いてある布(遅延させるために先読み)
                        if(_flashCount == 0){
                            // Set on the first card so ReplayResult(true) can skip only after
                            // flashing has begun.
                            _skipFlag = true;
                        }

                        // Each card waits 0.1 seconds before flashing, or does not wait once skip
                        // was taken.
                        float waitTime = 0.1f;

                        //スキップの場合遅延を消す
                        if(_onSkipFlag){
                            waitTime = 0;
                        }

                        // Unity cannot start a coroutine on an inactive GameObject, so this view's
                        // own object is activated first.
                        gameObject.SetActive(true);

                        StartCoroutine(WaitActionTimeHelper.deferredInvoke(waitTime, () => {

                            // A new card not yet shown in detail stops here with _flashCount
                            // unchanged; after ReplayResult marks newDisplayFlag, the same card is
                            // flashed again in the normal branch.
                            if(resultPanel.newFlag && resultPanel.newDisplayFlag == false){


                                //flashの認識して切り替え
                                _detailScreen = true;

                                //newの背景
                                flashObj = resultPanel.gameObject.transform.Find("BgFlashNew").gameObject;

                                flashObj.SetActive(true);
                        
                            }else{

                                //閃光を表示
                                flashObj.SetActive(true);
                                

                                detailObj.SetActive(true);


                                //soul表示
                                if(resultPanel.soulFlag){
                                    GameObject soulObj = resultPanel.gameObject.transform.Find("Soul").gameObject;
                                    soulObj.SetActive(true);
                                }


                                // Only the normal branch advances the cursor, and the next card
                                // flashes when this one reports back through OnFlashCount.
                                _flashCount++;
                            }
                        }));
                    }

				}else if(_resultObjList.Count == _flashCount && _nextScreen == false){

                
                    // Runs after every card has flashed; _nextScreen keeps it from running after
                    // Next is pressed.
                    GachaProductionController.Instance.OnDetailPlayFinish();
                    

                    //次へボタンを表示
                    if(_gachaResData.gacha_type_id == 1.ToString()){
                        // Type "1" draws go on to the Next screen, while other types show the more
                        // and back buttons at once.
                        _nextButton.SetActive(true);
                    }else{
                        //次へがボタンがないガチャ
                        CreateGachaButton();

                        //gachaボタン表示
                        _moreButton.SetActive(true);

                        //戻る
                        _backButton.SetActive(true);
                    }
				}
            }else{

                // A call while a new-card detail is open only shows the reverse splash and starts
                // its fade.
                _bgSplashReverse.SetActive(true);

                //アニメを実行
                _bgSplashReverse.GetComponent<TweenAlpha>().enabled = true;
            }
		}

        //[trueはスキップ → Next　：　false 詳細表示中]
        public void ReplayResult(bool isSkip){

            //詳細表示ではないとき
            if(isSkip == false){

                
                //詳細表示だったとき
                if(_detailScreen){
                    Debug.Log("Auto Next AddFlashCount");
                    


                    //詳細表示オブジェクトを削除
                    _bgSplashReverse.SetActive(false);
                    //アニメを解除
                    _bgSplashReverse.GetComponent<TweenAlpha>().enabled = false;


                    //再度詳細表示をfalseに
                    _detailScreen = false;

                    // Marking the current card makes the following AddFlashCount flash it normally
                    // instead of opening its detail again.
                    _resultObjList[_flashCount].newDisplayFlag = true;

                    if(_onSkipFlag == false){
                        AddFlashCount();   
                    }

                }
            }else{

                //スキップフラグがtrueで、スキップしてない場合
                if(_skipFlag == true && _onSkipFlag == false){
                    
                    // Runs at most once per draw because _onSkipFlag stays true until the next
                    // Init.
                    Debug.Log("Tap Next AddFlashCount : " + _flashCount);

                    //スキップかけているフラグ
                    _onSkipFlag = true;

                    //残りのカードを再生成する時
                    for(int i = _flashCount; i < _resultObjList.Count; i ++){

                        // Marking every unflashed card, the current one included, means none of
                        // them stops for the new-card detail.
                        _resultObjList[i].newDisplayFlag = true;
                    }

                    //詳細中の場合、状態を強制遷移させる。
                    if(_detailScreen){
                        
                        //詳細表示オブジェクトを削除
                        _bgSplashReverse.SetActive(false);
                        //アニメを解除
                        _bgSplashReverse.GetComponent<TweenAlpha>().enabled = false;


                        //再度詳細表示をfalseに
                        _detailScreen = false;

                        // Closes any open detail so that AddFlashCount resumes with no delay.
                        _resultObjList[_flashCount].newDisplayFlag = true;

                        // 次のフラッシュの呼び出し(フラッシュ終了を表示)
                        AddFlashCount();
                    }
                }
            }
		}

        //詳細表示の処理を作る
        public void OnDetailPlay(){
            Debug.Log("OnDetailPlayCall");
            // _flashCount still points at the new card on screen, because it is not advanced while
            // a detail is open.
            GachaProductionController.Instance.OnDetailPlay(_flashCount);
        }


		//next画面のBGを消すときに呼ばれる
		public void OnBgSplashFinished(){

            //オブジェクトを削除
            _bgSplash.SetActive(false);
		}


		//next画面の動きの処理
		public void OnNextButton(){
            
            //SE
            CriSoundManager.sePlayCue(9101);
            _nextScreen = true;

			// Every card is cleared before any rotation starts.
			foreach(ResultPanel resultPanel in _resultObjList){
				
				//next画面作って
				resultPanel.gameObject.GetComponent<GachaResultPanel>().CreatNextInit();
			}

            _nextButton.SetActive(false);

            //more押せるガチャか。
            if(_gachaResData.more_button == 1.ToString()){
                // The more button appears only when more_button is "1".
                CreateGachaButton();
                _moreButton.SetActive(true);
            }else{
                _moreButton.SetActive(false);
            }

			//もどるボタン表示
			_backButton.SetActive(true);


			//一面を
			_flipScreen = true;

            //ユニットの音源削除
            if(_gachaResData.unit_list.Count != 0){
                // Unit cue sheets are released by unit_id once the unit cards leave the screen.
                foreach(UnitList unitData in _gachaResData.unit_list){
                    CriSoundEffectManager.removeUnitCueSheet(unitData.unit_id);
                }
            }

			foreach(ResultPanel result in _resultObjList){
				// Starts the first TweenRotation on each card, and each card's OnRotationCount
				// then calls CreatNextSetting.
				result.gameObject.transform.GetComponents<TweenRotation> ()[0].enabled = true;
				
			}
		}



        //回転して閉じた後
		public void CreatNextSetting(){
			// Rebuilds cards in list order whichever card called, and calls beyond the card count
			// do nothing.
			if(_rotationCount < _resultObjList.Count){

                //テキストと背景を作る。
                ResultPanel resultPanel = _resultObjList[_rotationCount];
                // Next faces always show weapons indexed by card position, so weapon_list needs at
                // least as many entries as there are cards, even for unit draws.
                WeaponList weaponData = _gachaResData.weapon_list[_rotationCount];

                resultPanel.gameObject.GetComponent<GachaResultPanel>().CreatNextSetting(weaponData, _gachaResData.contents_list);

                // The second TweenRotation turns the rebuilt card back into view.
                resultPanel.gameObject.transform.GetComponents<TweenRotation> () [1].enabled = true;

				_rotationCount ++;

			}
		}



        //maxcountが同じになったら、閃光を表示して
		private void CreateImageSetting(ResultPanel resultPanel){
			if(_gachaResData.unit_list.Count != 0){

                // Indexes by _activeCount rather than by the passed panel; both callers pass
                // _resultObjList[_activeCount] and advance it afterwards, which keeps the two in
                // step.
                UnitList unitData = _gachaResData.unit_list[_activeCount];

                resultPanel.gameObject.GetComponent<GachaResultPanel>().CreateImageSetting(unitData, _gachaResData.contents_list);

			}else if(_gachaResData.weapon_list.Count != 0){

				WeaponList weaponData = _gachaResData.weapon_list[_activeCount];

                resultPanel.gameObject.GetComponent<GachaResultPanel>().CreateImageSetting(weaponData, _gachaResData.contents_list);
			}

            //画像表示できるレベル(デッキ画像)
            StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.06f, () => {
                // The card becomes visible 0.06 seconds after its textures are set, together with
                // cue 9305.
                resultPanel.gameObject.SetActive(true);

                //効果音再生
                CriSoundEffectManager.seGachaPlayCue(9305);
            }));
            
		}

        //gachaボタン作成
        private void CreateGachaButton(){

            string btnName = string.Empty;

            //次へがボタンがないガチャ
            foreach(Api.GachaEntity.GachaGroup gachaInfo in _gachaResData.gacha_info){


                // Every group writes to the same more button, so the last group whose texture is
                // found decides its image; derived names always end in "_loop" and have no
                // first-draw case.
                if(gachaInfo.button_name != null){
                    btnName = gachaInfo.button_name;
                }else{
                    //ボタンの通常
                    btnName = "gacha_button_loop";

                    //ボタンの種類を指定
                    if(gachaInfo.gacha_type_id == 1.ToString() && gachaInfo.event_flag == 1.ToString()){
                        //イベント
                        btnName = "event_button_loop";
                    }else if(gachaInfo.gacha_type_id == 2.ToString()){
                        //ソウル
                        btnName = "unit_button_loop";
                    }else if(gachaInfo.gacha_type_id == 3.ToString()){
                        //ウエポン
                        btnName = "weapon_button_loop";
                    }
                }

                print("Button File Name : " + btnName);

                UITexture btnImage = _moreButton.GetComponent<UITexture>();
                     Texture2D btnData = Helper.ContentsHandler.UnitTextueMaterial(btnName, 341.ToString(), _gachaResData.contents_list, 0, 0, 0, string.Empty);

                // A texture that is not found leaves the previous image and size in place.
                if(btnData != null){
                    btnImage.mainTexture = btnData;

                    if(_gachaResData.button_size != null){
                        // button_size sets both the texture width and the collider width, and the
                        // collider height stays 50.
                        _moreButton.GetComponent<UITexture>().width = int.Parse(_gachaResData.button_size);
                        _moreButton.GetComponent<UnityEngine.BoxCollider2D>().size = new Vector2(int.Parse(_gachaResData.button_size), 50);
                    }
                }
            }
        }

        //結果パネルの状態
        private class ResultPanel{
            public GameObject gameObject;
            /// <summary>
            /// Makes AddFlashCount show the card's Soul child.
            /// </summary>
            public bool soulFlag;
            public bool activeFlag;
            /// <summary>
            /// Makes AddFlashCount stop on this card for the new-result detail.
            /// </summary>
            public bool newFlag;
            /// <summary>
            /// Set once the new-result detail has been shown or skipped, so the card then flashes
            /// normally.
            /// </summary>
            public bool newDisplayFlag;
        }
	}
}
