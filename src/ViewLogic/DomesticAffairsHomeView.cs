/*
 * Refreshes the home screen of the domestic affairs view from DomesticAffairsViewManager's local
 * data. The first successful Init builds the background and title sprites from content entries.
 * Every Init then walks the grow group list to set each building's wait time label, Ato label and
 * jumping message icon. Init ends by initialising the DomesticAffairsCharaUsmManager singleton, so
 * the character is set up after the building widgets. While the local data is null, Init logs a
 * warning and returns at once.
 */
using System;
using UnityEngine;
using Api;
using Core.Enum.DomesticArfairs;

namespace ViewLogic
{
	public class DomesticAffairsHomeView : SingletonMonoBehaviourFast<DomesticAffairsHomeView>
	{
		/// <summary>
		/// Each of the six buildings has a wait time label, an Ato label and a message icon
		/// carrying a JumpMotionIcon. Init sets the three together, keyed by grow group id.
		/// </summary>
		[SerializeField]
		private UILabel _piggyBankWaitTime;
		[SerializeField]
		private UILabel _piggyBankAto;
		[SerializeField]
		private GameObject _piggyBankMessageIcon;

		[SerializeField]
		private UILabel _limitUpBookWaitTime;
		[SerializeField]
		private UILabel _limitUpBookAto;
		[SerializeField]
		private GameObject _limitUpBookMessageIcon;
		[SerializeField]
		private UILabel _jewelryBoxWaitTime;
		[SerializeField]
		private UILabel _jewelryBoxAto;
		[SerializeField]
		private GameObject _jewelryBoxMessageIcon;
		[SerializeField]
		private UILabel _styleDollWaitTime;
		[SerializeField]
		private UILabel _styleDollAto;
		[SerializeField]
		private GameObject _styleDollMessageIcon;
		[SerializeField]
		private UILabel _dissDollWaitTime;
		[SerializeField]
		private UILabel _dissDollAto;
		[SerializeField]
		private GameObject _dissDollMessageIcon;
		[SerializeField]
		private UILabel _houseIconWaitTime;
		[SerializeField]
		private UILabel _houseIconAto;
		[SerializeField]
		private GameObject _houseIconMessageIcon;
		[SerializeField]
		private GameObject _jokePanel;


		private GameObject _chara;

		[SerializeField]
		private GameObject _bgTitleTexture;

		[SerializeField]
		private GameObject _bg;
		[SerializeField]
		private GameObject _bgTitle;

		/// <summary>
		/// Set after the first background pass, so later Init calls skip rebuilding the sprites. It
		/// is set even when no matching content entry was found, so a missing image is not tried
		/// again.
		/// </summary>
		private bool _nowLoadComplete;

		public DomesticAffairsHomeView ()
		{
		}

		public GameObject GetJokePanel ()
		{
			return _jokePanel;
		}

		public void Init()
		{	
			// This check comes first, so with no local data nothing is touched: not the sprites,
			// the buildings or the character manager.
			if(DomesticAffairsViewManager.DomesticAffairsLocalData == null){
				Debug.LogWarning("ローカルデータが取れていないみたいです・・・");
				return;
			}


			if (!_nowLoadComplete) {
				// Only the first content entry whose org_name contains "bg_" anywhere is used; the
				// break ends the search after it.
				for (int i = 0; i < DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list.Count; i++) {
					if (DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list [i].org_name.Contains ("bg_")) {
						string imageId = DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list[i].org_name;
						SpriteRenderer spriteRenderer = _bg.GetComponent<SpriteRenderer>();
						Texture2D t2d = Helper.ContentsHandler.UnitTextueMaterial(imageId, 332.ToString(), DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list, 282, 501, 0, string.Empty);
						spriteRenderer.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), Vector2.zero);
						spriteRenderer.sprite.name = imageId;
						_bg.transform.localPosition = new Vector3(-1.13f,-2.02f,1.5f);
						// These factors map the texture onto a 720 by 1280 frame before the 0.3135
						// factor is applied. For example, a 360 by 640 texture gives 2 and 2, so
						// the final x and y scale are both 0.627.
						float widthScale = 720f/t2d.width;
						float heightScale = 1280f/t2d.height;

						_bg.transform.localScale = new Vector3(0.3135f * widthScale, 0.3135f * heightScale, 0f);
						break;
					}
				}
				for (int i = 0; i < DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list.Count; i++) {
					// Same search as for the background but for "title_". Unlike the background,
					// the title's scale is fixed and does not depend on the texture size.
					if (DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list [i].org_name.Contains ("title_")) {
						string imageId = DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list[i].org_name;
						SpriteRenderer spriteRenderer = _bgTitle.GetComponent<SpriteRenderer>();
						Texture2D t2d = Helper.ContentsHandler.UnitTextueMaterial(imageId, 332.ToString(), DomesticAffairsViewManager.DomesticAffairsLocalData.contents_list, 282, 501, 0, string.Empty);
						// Point filtering keeps the title texture's pixels unblended when the
						// sprite is scaled.
						t2d.filterMode = FilterMode.Point;
						spriteRenderer.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), Vector2.zero);
						spriteRenderer.sprite.name = imageId;
						_bgTitle.transform.localPosition = new Vector3(-1.13f, 1.19f, 1f);
						_bgTitle.transform.localScale = new Vector3(0.3525f, 0.3525f, 0f);
						break;
					}
				}
				Debug.Log("bgLoadComplete");
				_nowLoadComplete = true;
			}

			// Each group id is parsed with int.Parse, so an id that is not numeric throws and
			// stops the rest of the refresh. Ids that match no DomesticAffairsGrowGroupList value are skipped.
			foreach(Api.DomesticAffairsEntity.GrowGroupList growGroupList in DomesticAffairsViewManager.DomesticAffairsLocalData.grow_group_list)
			{
				// A finished building hides the Ato label, puts the completion text in the wait
				// label and starts the icon's jump motion.
				if(int.Parse(growGroupList.grow_group_id) == (int)DomesticAffairsGrowGroupList.PIGGY_BANK)
				{
					if(growGroupList.build_complete_flag == "1"){
						_piggyBankMessageIcon.SetActive(true);
						_piggyBankAto.gameObject.SetActive(false);
						_piggyBankWaitTime.gameObject.SetActive(true);
						_piggyBankWaitTime.text = "完了";
						_piggyBankMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = true;
					}else{
						// When the building is not finished, the jump motion is stopped first. An
						// empty build_time_name then hides only the icon and leaves both labels as
						// they were. A non-empty one shows the icon and both labels, with that
						// time text in the wait label.
						_piggyBankMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = false;
						if(growGroupList.build_time_name == string.Empty){
							_piggyBankMessageIcon.SetActive(false);
						}else{
							_piggyBankMessageIcon.SetActive(true);
							_piggyBankAto.gameObject.SetActive(true);
							_piggyBankWaitTime.gameObject.SetActive(true);
							_piggyBankWaitTime.text = growGroupList.build_time_name;
						}
					}
				}
				// The six checks are separate ifs rather than an else chain, so each group id is
				// parsed six times. If the list holds two entries with the same id, the later
				// entry's state is what stays on screen.
				if(int.Parse(growGroupList.grow_group_id) == (int)DomesticAffairsGrowGroupList.INTELLIGENCE_BOOK)
				{
					if(growGroupList.build_complete_flag == "1"){
						_limitUpBookMessageIcon.SetActive(true);
						_limitUpBookAto.gameObject.SetActive(false);
						_limitUpBookWaitTime.gameObject.SetActive(true);
						_limitUpBookWaitTime.text = "完了";
						_limitUpBookMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = true;
					}else{
						_limitUpBookMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = false;
						if(growGroupList.build_time_name == string.Empty){
							_limitUpBookMessageIcon.SetActive(false);
						}else{
							_limitUpBookMessageIcon.SetActive(true);
							_limitUpBookAto.gameObject.SetActive(true);
							_limitUpBookWaitTime.gameObject.SetActive(true);
							_limitUpBookWaitTime.text = growGroupList.build_time_name;
						}
					}
				}
				// Same three-state rules as the piggy bank, applied to the jewelry box widgets.
				if(int.Parse(growGroupList.grow_group_id) == (int)DomesticAffairsGrowGroupList.JEWELRY_BOX)
				{
					if(growGroupList.build_complete_flag == "1"){
						_jewelryBoxMessageIcon.SetActive(true);
						_jewelryBoxAto.gameObject.SetActive(false);
						_jewelryBoxWaitTime.gameObject.SetActive(true);
						_jewelryBoxWaitTime.text = "完了";
						_jewelryBoxMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = true;
					}else{
						_jewelryBoxMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = false;
						if(growGroupList.build_time_name == string.Empty){
							_jewelryBoxMessageIcon.SetActive(false);
						}else{
							_jewelryBoxMessageIcon.SetActive(true);
							_jewelryBoxAto.gameObject.SetActive(true);
							_jewelryBoxWaitTime.gameObject.SetActive(true);
							_jewelryBoxWaitTime.text = growGroupList.build_time_name;
						}
					}
				}
				if(int.Parse(growGroupList.grow_group_id) == (int)DomesticAffairsGrowGroupList.STYLE_STRENGTH)
				{
					if(growGroupList.build_complete_flag == "1"){
						_styleDollMessageIcon.SetActive(true);
						_styleDollAto.gameObject.SetActive(false);
						_styleDollWaitTime.gameObject.SetActive(true);
						_styleDollWaitTime.text = "完了";
						_styleDollMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = true;
					}else{
						_styleDollMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = false;
						if(growGroupList.build_time_name == string.Empty){
							_styleDollMessageIcon.SetActive(false);
						}else{
							_styleDollMessageIcon.SetActive(true);
							_styleDollAto.gameObject.SetActive(true);
							_styleDollWaitTime.gameObject.SetActive(true);
							_styleDollWaitTime.text = growGroupList.build_time_name;
						}
					}
				}
				if(int.Parse(growGroupList.grow_group_id) == (int)DomesticAffairsGrowGroupList.DISS_MASCOT)
				{
					if(growGroupList.build_complete_flag == "1"){
						_dissDollMessageIcon.SetActive(true);
						_dissDollAto.gameObject.SetActive(false);
						_dissDollWaitTime.gameObject.SetActive(true);
						_dissDollWaitTime.text = "完了";
						_dissDollMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = true;
					}else{
						_dissDollMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = false;
						if(growGroupList.build_time_name == string.Empty){
							_dissDollMessageIcon.SetActive(false);
						}else{
							_dissDollMessageIcon.SetActive(true);
							_dissDollAto.gameObject.SetActive(true);
							_dissDollWaitTime.gameObject.SetActive(true);
							_dissDollWaitTime.text = growGroupList.build_time_name;
						}
					}
				}
				// Same rules again, applied to the house icon widgets.
				if(int.Parse(growGroupList.grow_group_id) == (int)DomesticAffairsGrowGroupList.INTELIGENCE_HOUSE)
				{
					if(growGroupList.build_complete_flag == "1"){
						_houseIconMessageIcon.SetActive(true);
						_houseIconAto.gameObject.SetActive(false);
						_houseIconWaitTime.gameObject.SetActive(true);
						_houseIconWaitTime.text = "完了";
						_houseIconMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = true;
					}else{
						_houseIconMessageIcon.GetComponent<JumpMotionIcon>()._moveFlag = false;
						if(growGroupList.build_time_name == string.Empty){
							_houseIconMessageIcon.SetActive(false);
						}else{
							_houseIconMessageIcon.SetActive(true);
							_houseIconAto.gameObject.SetActive(true);
							_houseIconWaitTime.gameObject.SetActive(true);
							_houseIconWaitTime.text = growGroupList.build_time_name;
						}
					}
				}
			}
		// This runs on every Init, not only the first, so the character manager is initialised
		// again each time the home screen refreshes.
		SingletonMonoBehaviourFast<DomesticAffairsCharaUsmManager>.Instance.Init();
		}
	}
}
