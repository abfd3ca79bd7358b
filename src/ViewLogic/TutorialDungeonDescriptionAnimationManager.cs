/*
 * Plays the tap-through dungeon tutorial that explains the three colored effects. Init fills in
 * the title and first text, creates six movie objects from one prefab, and prepares them hidden
 * before playing the open animation. The six are an appear movie and a looping main movie for each
 * of blue, yellow and green, placed left to right. Update advances _nowStep one stage per click
 * and changes the text. Once the step reaches a color's stage, Update starts that pair together,
 * shows them when both are playing, and destroys the appear movie when it finishes. The last click
 * destroys all six and plays the close animation, and DescriptionAnimationEnd finishes the dungeon
 * tutorial and shows the dungeon view again.
 */
namespace ViewLogic
{
	using Extention;
	using UnityEngine;
	using AnimationOrTween;

	public class TutorialDungeonDescriptionAnimationManager : MonoBehaviour
	{
		/// <summary>
		/// The stages are listed in click order and compared as ints against _nowStep; NONE stops
		/// Update entirely.
		/// </summary>
		enum ANIMATION_STATE
		{
			START = 0,
			DESCRIPTION_1,
			DESCRIPTION_2,
			DESCRIPTION_3,
			DESCRIPTION_4,
			DESCRIPTION_5,
			DESCRIPTION_6,
			NONE,
		}

		[SerializeField]
		private UILabel		_descriptionText;
		[SerializeField]
		private UILabel		_titleText;
		/// <summary>
		/// Holds an ANIMATION_STATE value as an int. The effect blocks in Update compare it with
		/// &gt;=, so each color stays active through every later stage.
		/// </summary>
		private int			_nowStep;

		/// <summary>
		/// The plain fields hold the looping main movies and the Appier fields hold their one-shot
		/// appear movies. Each field is set to null after its object is handed to
		/// SetDestroyGameObject. An Appier field is non-null only while its main field is too,
		/// which is why Update uses the main field without a null check.
		/// </summary>
		private GameObject	_blue;
		private GameObject	_blueAppier;
		private GameObject	_yellow;
		private GameObject	_yellowAppier;
		private GameObject	_green;
		private GameObject	_greenAppier;


		/// <summary>
		/// Start may run after Init when the object has just been activated. That is harmless,
		/// because it writes 0, the same value Init sets as START.
		/// </summary>
		void Start()
		{
			_nowStep = 0;
		}

		/// <summary>
		/// Finishes the tutorial through TutorialDungeonViewManager, whose TutorialEnd saves the
		/// flag and destroys that manager's object, and then activates the dungeon view again.
		/// </summary>
		public void DescriptionAnimationEnd()
		{
			SingletonMonoBehaviourFast<TutorialDungeonViewManager>.Instance.TutorialEnd();
			SingletonMonoBehaviourFast<QuestDungeonViewManager>.Instance.GetDungeonView().SetActive( true );
		}

		public void Init()
		{
			//	音楽設定
			SingletonMonoBehaviourFast<QuestDungeonStepControl>.Instance.CreatePlayList();

			_titleText.text = "瘴気(ミアズマ)について";
			_descriptionText.text = "このDissWorldに漂う瘴気です。タップして霧散させましょう。";

			// Resets to the first stage so that Update starts reading clicks.
			_nowStep = (int)ANIMATION_STATE.START;

			// Each appear movie sits 0.05 lower than its main movie. Along x the pairs step from
			// -MAIN_EFFECT_SPACE to 0 to +MAIN_EFFECT_SPACE, and z runs from 0 down to -5 across
			// the six objects: blue appear 0, blue -1, yellow appear -2, yellow -3, green appear
			// -4, green -5.
			Vector3 pos = new Vector3 ( -QuestDungeonType.MAIN_EFFECT_SPACE , -1.8f, 0);
			//- 主人公エフェクト（アペア系）
			_blueAppier = Instantiate( Resources.Load( "Prefab/Movie/04_Battle/CriManaControlPrefab" ) ) as GameObject;
			_blueAppier.GetComponent<CriManaPlayManager>().Init();
			_blueAppier.GetComponent<CriManaPlayManager>().SetAdditiveMode( true );
			// The renderer starts off, so nothing shows until Update sees both movies of the pair
			// playing.
			_blueAppier.GetComponent<MeshRenderer>().enabled = false;
			_blueAppier.GetComponent<CriManaPlayManager>().SetFileModeNew( QuestDungeonStepControl._manaPlayerFilePath[4].ToString() );
			// Prepare is only requested here; Update waits for the Ready status before calling
			// Play.
			_blueAppier.GetComponent<CriManaPlayManager>().Prepare();
			_blueAppier.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
			// The appear movies get no active collider; only the main movies keep one.
			_blueAppier.GetComponent<BoxCollider> ().enabled = false;

			// The parent is set before localPosition here, so pos is relative to
			// QuestDungeonStepControl.
			_blueAppier.transform.parent = QuestDungeonStepControl.Instance.gameObject.transform;
			_blueAppier.transform.localPosition = pos;

			//- メインエフェクト（アニメーション系）
			_blue = Instantiate( Resources.Load( "Prefab/Movie/04_Battle/CriManaControlPrefab" ) ) as GameObject;
			_blue.GetComponent<CriManaPlayManager>().Init();
			_blue.GetComponent<CriManaPlayManager>().SetAdditiveMode( true );
			// Only the main movies loop, so only the appear movies ever reach PlayEnd and get
			// removed early.
			_blue.GetComponent<CriManaPlayManager>().SetLoop( true );
			_blue.GetComponent<MeshRenderer>().enabled = false;
			// Each main movie uses its own entry of _manaPlayerFilePath (27, 30, 33), while all
			// three appear movies share entry 4.
			_blue.GetComponent<CriManaPlayManager>().SetFileModeNew( QuestDungeonStepControl._manaPlayerFilePath[27].ToString() );
			_blue.GetComponent<CriManaPlayManager>().Prepare();
			_blue.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
			_blue.GetComponent<BoxCollider> ().center = new Vector3 ( 0,0,0);
			// The box is 0.5 by 0.5, then scaled by MAIN_EFFECT_SIZE through localScale below.
			_blue.GetComponent<BoxCollider> ().size = new Vector3 ( 0.5f , 0.5f , 1.0f );

			_blue.transform.localScale = new Vector3 ( QuestDungeonType.MAIN_EFFECT_SIZE , QuestDungeonType.MAIN_EFFECT_SIZE , 1 );
			_blue.transform.localPosition = new Vector3 ( -QuestDungeonType.MAIN_EFFECT_SPACE , -1.75f , -1.0f );
			// Here localPosition is set while the object has no parent, so it acts as a world
			// position. Unity keeps the world position when a parent is assigned, so the main
			// movies end up placed in world space, unlike their appear movies.
			_blue.transform.parent = QuestDungeonStepControl.Instance.gameObject.transform;






			pos = new Vector3 ( 0 , -1.8f , -2.0f );
			//- 主人公エフェクト（アペア系）
			_yellowAppier = Instantiate( Resources.Load( "Prefab/Movie/04_Battle/CriManaControlPrefab" ) ) as GameObject;
			_yellowAppier.GetComponent<CriManaPlayManager>().Init();
			_yellowAppier.GetComponent<CriManaPlayManager>().SetAdditiveMode( true );
			_yellowAppier.GetComponent<MeshRenderer>().enabled = false;
			_yellowAppier.GetComponent<CriManaPlayManager>().SetFileModeNew( QuestDungeonStepControl._manaPlayerFilePath[4].ToString() );
			_yellowAppier.GetComponent<CriManaPlayManager>().Prepare();
			_yellowAppier.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
			_yellowAppier.GetComponent<BoxCollider> ().enabled = false;

			_yellowAppier.transform.parent = QuestDungeonStepControl.Instance.gameObject.transform;
			_yellowAppier.transform.localPosition = pos;


			//- メインエフェクト（アニメーション系）
			_yellow = Instantiate( Resources.Load( "Prefab/Movie/04_Battle/CriManaControlPrefab" ) ) as GameObject;
			_yellow.GetComponent<CriManaPlayManager>().Init();
			_yellow.GetComponent<CriManaPlayManager>().SetAdditiveMode( true );
			_yellow.GetComponent<CriManaPlayManager>().SetLoop( true );
			_yellow.GetComponent<MeshRenderer>().enabled = false;
			_yellow.GetComponent<CriManaPlayManager>().SetFileModeNew( QuestDungeonStepControl._manaPlayerFilePath[30].ToString() );
			_yellow.GetComponent<CriManaPlayManager>().Prepare();
			_yellow.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
			_yellow.GetComponent<BoxCollider> ().center = new Vector3 ( 0,0,0);
			_yellow.GetComponent<BoxCollider> ().size = new Vector3 ( 0.5f , 0.5f , 1.0f );


			_yellow.transform.localScale = new Vector3 ( QuestDungeonType.MAIN_EFFECT_SIZE , QuestDungeonType.MAIN_EFFECT_SIZE , 1 );
			_yellow.transform.localPosition = new Vector3 ( 0 , -1.75f , -3.0f );
			_yellow.transform.parent = QuestDungeonStepControl.Instance.gameObject.transform;

			pos = new Vector3 ( QuestDungeonType.MAIN_EFFECT_SPACE , -1.8f , -4.0f );
			//- 主人公エフェクト（アペア系）
			_greenAppier = Instantiate( Resources.Load( "Prefab/Movie/04_Battle/CriManaControlPrefab" ) ) as GameObject;
			_greenAppier.GetComponent<CriManaPlayManager>().Init();
			_greenAppier.GetComponent<CriManaPlayManager>().SetAdditiveMode( true );
			_greenAppier.GetComponent<MeshRenderer>().enabled = false;
			_greenAppier.GetComponent<CriManaPlayManager>().SetFileModeNew( QuestDungeonStepControl._manaPlayerFilePath[4].ToString() );
			_greenAppier.GetComponent<CriManaPlayManager>().Prepare();
			_greenAppier.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
			_greenAppier.GetComponent<BoxCollider> ().enabled = false;

			_greenAppier.transform.parent = QuestDungeonStepControl.Instance.gameObject.transform;
			_greenAppier.transform.localPosition = pos;

			//- メインエフェクト（アニメーション系）
			_green = Instantiate( Resources.Load( "Prefab/Movie/04_Battle/CriManaControlPrefab" ) ) as GameObject;
			_green.GetComponent<CriManaPlayManager>().Init();
			_green.GetComponent<CriManaPlayManager>().SetAdditiveMode( true );
			_green.GetComponent<CriManaPlayManager>().SetLoop( true );
			_green.GetComponent<MeshRenderer>().enabled = false;
			_green.GetComponent<CriManaPlayManager>().SetFileModeNew( QuestDungeonStepControl._manaPlayerFilePath[33].ToString() );
			_green.GetComponent<CriManaPlayManager>().Prepare();
			_green.GetComponent<CriManaPlayManager>().gameObject.layer = BattleTypeConstFloats.LAYER_QUEST_DUNGEON;
			_green.GetComponent<BoxCollider> ().center = new Vector3 ( 0,0,0);
			// Green's collider is 3.0 deep, against 1.0 for blue and yellow.
			_green.GetComponent<BoxCollider> ().size = new Vector3 ( 0.5f , 0.5f , 3.0f );

			_green.transform.localScale = new Vector3 ( QuestDungeonType.MAIN_EFFECT_SIZE , QuestDungeonType.MAIN_EFFECT_SIZE , 1 );
			_green.transform.localPosition = new Vector3 ( QuestDungeonType.MAIN_EFFECT_SPACE , -1.75f , -5.0f );
			_green.transform.parent = QuestDungeonStepControl.Instance.gameObject.transform;


			//アニメ
			GetComponent<Animator>().Play( "QuestDungeonTutorialOpen" );
		}

		void Update()
		{
			// After the final click sets NONE, Update does nothing more.
			if( _nowStep >= (int)ANIMATION_STATE.NONE )
			{
				return;
			}

			//青系
			{
				// Blue starts on the frame after the click that sets DESCRIPTION_2, because the
				// switch below runs after this block. Yellow and green follow at DESCRIPTION_3 and
				// DESCRIPTION_4, so each click adds one color while the earlier ones keep playing.
				if( _nowStep >= (int)ANIMATION_STATE.DESCRIPTION_2 )
				{
					// Playback is driven by the appear movie. Once it has been destroyed this
					// block is skipped, and the looping main movie keeps playing and stays
					// visible.
					if( _blueAppier != null )
					{
						//	再生
						if( _blue.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Ready ) &&
							_blueAppier.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Ready ) )
						{
							// Both movies are started only when both are Ready, so they begin on
							// the same frame.
							_blue.GetComponent<CriManaPlayManager>().Play();
							_blueAppier.GetComponent<CriManaPlayManager>().Play();
						}

						//	表示
						if( _blue.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Playing ) &&
							_blueAppier.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Playing ) )
						{
							// The renderers stay off until both movies report Playing.
							_blue.GetComponent<MeshRenderer>().enabled = true;
							_blueAppier.GetComponent<MeshRenderer>().enabled = true;
						}
					}
					//	Appierは HideModeが効いてない気がするので強制削除。アニメが終わったら。
					//(アニメーションからは取れない)
					if( _blueAppier != null && _blueAppier.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.PlayEnd ) )
					{
						// Setting the field to null after the handoff keeps later frames from
						// touching the removed object.
						_blueAppier.GetComponent<CriManaPlayManager>().SetDestroyGameObject( _blueAppier );
						_blueAppier = null;
					}
				}
			}

			//黄系
			{
				// This is the same sequence as blue, for the centre pair, starting at
				// DESCRIPTION_3.
				if( _nowStep >= (int)ANIMATION_STATE.DESCRIPTION_3 )
				{
					if( _yellowAppier != null )
					{
						//	再生
						if( _yellow.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Ready ) &&
							_yellowAppier.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Ready ) )
						{
							_yellow.GetComponent<CriManaPlayManager>().Play();
							_yellowAppier.GetComponent<CriManaPlayManager>().Play();
						}

						//	表示
						if( _yellow.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Playing ) &&
							_yellowAppier.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Playing ) )
						{
							_yellow.GetComponent<MeshRenderer>().enabled = true;
							_yellowAppier.GetComponent<MeshRenderer>().enabled = true;
						}
					}
					//	Appierは HideModeが効いてない気がするので強制削除。アニメが終わったら。
					//(アニメーションからは取れない)
					if( _yellowAppier != null && _yellowAppier.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.PlayEnd ) )
					{
						_yellowAppier.GetComponent<CriManaPlayManager>().SetDestroyGameObject( _yellowAppier );
						_yellowAppier = null;
					}
				}
			}

			//緑系
			{
				// This is the same sequence again, for the right-hand pair, starting at
				// DESCRIPTION_4.
				if( _nowStep >= (int)ANIMATION_STATE.DESCRIPTION_4 )
				{
					if( _greenAppier != null )
					{
						//	再生
						if( _green.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Ready ) &&
							_greenAppier.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Ready ) )
						{
							_green.GetComponent<CriManaPlayManager>().Play();
							_greenAppier.GetComponent<CriManaPlayManager>().Play();
						}

						//	表示
						if( _green.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Playing ) &&
							_greenAppier.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.Playing ) )
						{
							_green.GetComponent<MeshRenderer>().enabled = true;
							_greenAppier.GetComponent<MeshRenderer>().enabled = true;
						}
					}
					//	Appierは HideModeが効いてない気がするので強制削除。アニメが終わったら。
					//(アニメーションからは取れない)
					if( _greenAppier != null && _greenAppier.GetComponent<CriManaPlayManager>().StatusEqual( CriManaPlayManager.Status.PlayEnd ) )
					{
						_greenAppier.GetComponent<CriManaPlayManager>().SetDestroyGameObject( _greenAppier );
						_greenAppier = null;
					}
				}
			}

			// Each case advances exactly one stage on a mouse button 0 press and replaces the
			// text. Only one stage can change per frame.
			switch( _nowStep )
			{

			case (int)ANIMATION_STATE.START:
				if( Input.GetMouseButtonDown( 0 ) )
				{
					// For example, from START the first press shows the three-colors text and
					// moves to DESCRIPTION_1. Blue appears only after the second press.
					_descriptionText.text = "出現する瘴気は3色あり、それぞれで得られる効果が異なります。";
					_nowStep = (int)ANIMATION_STATE.DESCRIPTION_1;
				}
				break;

			case (int)ANIMATION_STATE.DESCRIPTION_1:
				if( Input.GetMouseButtonDown( 0 ) )
				{
					_descriptionText.text = "青：ソウルなどの素材を入手する事があります。";
					_nowStep = (int)ANIMATION_STATE.DESCRIPTION_2;

				}
				break;

			case (int)ANIMATION_STATE.DESCRIPTION_2:
				if( Input.GetMouseButtonDown( 0 ) )
				{
					_descriptionText.text = "黄：GOLDを入手する事があります。";
					_nowStep = (int)ANIMATION_STATE.DESCRIPTION_3;

				}
				break;

			case (int)ANIMATION_STATE.DESCRIPTION_3:
				if( Input.GetMouseButtonDown( 0 ) )
				{
					_descriptionText.text = "緑：HPまたはSPを回復する事があります。";
					_nowStep = (int)ANIMATION_STATE.DESCRIPTION_4;

				}
				break;

			case (int)ANIMATION_STATE.DESCRIPTION_4:
				if( Input.GetMouseButtonDown( 0 ) )
				{
					_descriptionText.text = "？：まれに凄まじい力を持った瘴気が出現する事があります。時間が過ぎればやり過ごす事ができますが、タップするかしないかはアナタ次第です。";	
					_nowStep = (int)ANIMATION_STATE.DESCRIPTION_5;

				}
				break;

			case (int)ANIMATION_STATE.DESCRIPTION_5:
				if( Input.GetMouseButtonDown( 0 ) )
				{
					// This is the final stage. All six movies are destroyed in whatever state they
					// reached, the close animation plays, and NONE stops any further updates.
					_descriptionText.text = "瘴気は色や大きさでその効果が違います。状況や目的に合わせて霧散させる瘴気を選びましょう。";

					//	不要なエフェクトを削除する
					if( _blue != null )
					{
						_blue.GetComponent<CriManaPlayManager>().SetDestroyGameObject( _blue );
						_blue = null;
					}
					if( _blueAppier != null )
					{
						_blueAppier.GetComponent<CriManaPlayManager>().SetDestroyGameObject( _blueAppier );
						_blueAppier = null;
					}
					if( _yellow != null )
					{
						_yellow.GetComponent<CriManaPlayManager>().SetDestroyGameObject( _yellow );
						_yellow = null;
					}
					if( _yellowAppier != null )
					{
						_yellowAppier.GetComponent<CriManaPlayManager>().SetDestroyGameObject( _yellowAppier );
						_yellowAppier = null;
					}
					if( _green != null )
					{
						_green.GetComponent<CriManaPlayManager>().SetDestroyGameObject( _green );
						_green = null;
					}
					if( _greenAppier != null )
					{
						_greenAppier.GetComponent<CriManaPlayManager>().SetDestroyGameObject( _greenAppier );
						_greenAppier = null;
					}

					//	アニメ
					GetComponent<Animator>().Play( "QuestDungeonTutorialClose" );
					_nowStep = (int)ANIMATION_STATE.NONE;

				}
				break;
			}

		}
	}
}
