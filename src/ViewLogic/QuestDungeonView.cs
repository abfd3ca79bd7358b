/*
 * Drives the quest dungeon screen's opening sequence. Start fills in the quest title from
 * QuestFriendFixView and initializes the header, then runs reward setup and step-control setup at
 * 0.25-second intervals. StartAnimationPlay fills the hero detail texture and four card slots from
 * QuestDungeonViewManager.QuestDungeonLocalData and plays the opening animation; EndStartAnimation
 * then destroys those card objects. StartAnimationContinueQuest instead shows a random deck unit
 * and one of three step animations. The static fields hold backup values that outlive this
 * instance.
 */
using System;
using System.Collections.Generic;
using Api;
using Helper;
using UnityEngine;


namespace ViewLogic
{
	public class QuestDungeonView : SingletonMonoBehaviourFast<QuestDungeonView>
	{
		/// <summary>
		/// Static fields keep their values across instances and scene loads.
		/// </summary>
		public static List<QuestDungeonView.ParameterBackUp> _parameterBackup;
		public static int _nowStepBackup;
		public static int _GoldBackup;
		public static List<string> _GetMaterialListBackup;
		public static bool _ReturnFromBattle;

		[SerializeField]
		private GameObject _questDungeonheaderManager;

		[SerializeField]
		private GameObject _questDungeonRewardManager;

		[SerializeField]
		private UILabel _questDungeonNowStepLabel;

		[SerializeField]
		private UILabel _questMaxSteplabel;

		[SerializeField]
		private UICamera _uiCamera;

		[SerializeField]
		public GameObject _DetailHeroCharaTexture;

		[SerializeField]
		private GameObject _diss1Card;

		[SerializeField]
		private GameObject _diss2Card;

		[SerializeField]
		private GameObject _diss3Card;

		[SerializeField]
		private GameObject _friendCard;

		[SerializeField]
		private GameObject _questTitle;

		public bool _FirstStepAnimation = true;

		public QuestDungeonHeaderManager GetHeaderManager()
		{
			return this._questDungeonheaderManager.GetComponent<QuestDungeonHeaderManager>();
		}

		public QuestDungeonRewardManager GetRewardManager()
		{
			return this._questDungeonRewardManager.GetComponent<QuestDungeonRewardManager>();
		}

		public UILabel GetNowStepLabel()
		{
			return this._questDungeonNowStepLabel;
		}

		public UILabel GetMaxStepLabel()
		{
			return this._questMaxSteplabel;
		}

		public UICamera GetUICamera()
		{
			return this._uiCamera;
		}

		/// <summary>
		/// The order matters: header Init runs now, reward Init 0.25s later, and
		/// QuestDungeonStepControl Init 0.25s after that, each scheduled through deferredInvoke.
		/// </summary>
		private void Start()
		{
			this._questTitle.GetComponent<UILabel>().text = QuestFriendFixView._quest_no + " " + QuestFriendFixView._quest_title;
			this._questDungeonheaderManager.GetComponent<QuestDungeonHeaderManager>().Init();
			base.StartCoroutine(WaitActionTimeHelper.deferredInvoke(0.25f, new Action(this.InitRewardAndStepControl)));
		}

		public void StartAnimationPlay()
		{
			if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info != null)
			{
				// chara_id "1" and "2" each map to a fixed hero unit id; any other value logs a
				// warning and passes an empty id on.
				string mainCharactorId = string.Empty;
				if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 1.ToString())
				{
					int heroUnitId = 1100020;
					mainCharactorId = heroUnitId.ToString();
				}
				else if (QuestDungeonViewManager.QuestDungeonLocalData.chara_info[0].chara_id == 2.ToString())
				{
					int heroUnitId = 1100030;
					mainCharactorId = heroUnitId.ToString();
				}
				else
				{
					Debug.LogWarning("えっ・・・主人公オカマだったの？？？");
				}
				this._DetailHeroCharaTexture.GetComponent<BattleUnitDetailTexture>().Init(QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[0].unit_info[0], QuestDungeonViewManager.QuestDungeonLocalData.contents_list, mainCharactorId);
			}
			// The loop runs Count+1 times. Indexes below deck_detail.Count take deck units, and
			// the extra last pass takes the friend unit, or null when there is no friend.
			int dass_type = 372;
			for (int deckNum = 0; deckNum < QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count + 1; deckNum++)
			{
				Texture2D texture;
				if (deckNum < QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count)
				{
					texture = ContentsHandler.UnitTextueMaterial(QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[deckNum].unit_info[0].unit_id, dass_type.ToString(), QuestDungeonViewManager.QuestDungeonLocalData.contents_list, 80, 138, 0, QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[deckNum].unit_info[0].image_id + "_deck.png");
				}
				else if (QuestDungeonViewManager.QuestDungeonLocalData.friend_info != null)
				{
					texture = ContentsHandler.UnitTextueMaterial(QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].unit_id, dass_type.ToString(), QuestDungeonViewManager.QuestDungeonLocalData.contents_list, 80, 138, 0, QuestDungeonViewManager.QuestDungeonLocalData.friend_info[0].unit_info[0].image_id + "_deck.png");
				}
				else
				{
					texture = null;
				}
				// Only indexes 0 to 3 are assigned, so the friend texture lands in the slot right
				// after the last deck unit. For example, with two deck units it goes into
				// _diss3Card and _friendCard is left as is, while a fourth deck unit pushes the
				// friend past the switch.
				switch (deckNum)
				{
				case 0:
					this._diss1Card.GetComponent<UITexture>().mainTexture = texture;
					break;
				case 1:
					this._diss2Card.GetComponent<UITexture>().mainTexture = texture;
					break;
				case 2:
					this._diss3Card.GetComponent<UITexture>().mainTexture = texture;
					break;
				case 3:
					this._friendCard.GetComponent<UITexture>().mainTexture = texture;
					break;
				}
			}
			base.GetComponent<Animator>().Play("QuestDungeonStartAnimation");
		}

		/// <summary>
		/// Destroys the hero texture and card objects shown by StartAnimationPlay; after this,
		/// StartAnimationPlay and StartAnimationContinueQuest would reference destroyed objects.
		/// </summary>
		public void EndStartAnimation()
		{
			UnityEngine.Object.Destroy(this._DetailHeroCharaTexture);
			UnityEngine.Object.Destroy(this._diss1Card);
			UnityEngine.Object.Destroy(this._diss2Card);
			UnityEngine.Object.Destroy(this._diss3Card);
			UnityEngine.Object.Destroy(this._friendCard);
		}

		/// <summary>
		/// Random.Range with ints excludes the upper bound, so the unit index is 0..Count-1 and the
		/// animation number is 1..3. The hero id is passed empty here.
		/// </summary>
		public void StartAnimationContinueQuest()
		{
			string mainCharactorId = string.Empty;
			this._DetailHeroCharaTexture.GetComponent<BattleUnitDetailTexture>().Init(QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail[UnityEngine.Random.Range(0, QuestDungeonViewManager.QuestDungeonLocalData.deck_info[0].deck_detail.Count)].unit_info[0], QuestDungeonViewManager.QuestDungeonLocalData.contents_list, mainCharactorId);
			int animationNum = UnityEngine.Random.Range(1, 4);
			base.gameObject.GetComponent<Animator>().Play("QuestDungeonStepAnimation" + animationNum.ToString());
			this._FirstStepAnimation = false;
		}

		static QuestDungeonView()
		{
		}

		private void InitRewardAndStepControl()
		{
			this._questDungeonRewardManager.GetComponent<QuestDungeonRewardManager>().Init();
			float delayTime = 0.25f;
			base.StartCoroutine(WaitActionTimeHelper.deferredInvoke(delayTime, new Action(QuestDungeonView.InitStepControl)));
		}

		private static void InitStepControl()
		{
			SingletonMonoBehaviourFast<QuestDungeonStepControl>.Instance.Init();
		}

		/// <summary>
		/// Snapshot of one unit's entity data (unit, weapon, aura) together with its battle
		/// parameters; this is the element type of the static _parameterBackup list.
		/// </summary>
		public class ParameterBackUp
		{
			public global::Api.QuestDungeonEntity.UnitInfo _unitInfo;

			public global::Api.QuestDungeonEntity.WeaponInfo _weaponInfo;

			public global::Api.QuestDungeonEntity.AuraInfo _auraInfo;

			public BattleCharacterBase.BattleParameter _battleParameter;

			public BattleCharacterBase.HeroBattleParameter _heroBattleParameter;
		}
	}
}
