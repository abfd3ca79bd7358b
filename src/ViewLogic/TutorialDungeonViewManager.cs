/*
 * Gates the dungeon tutorial on a saved flag. Init either ends the tutorial at once and returns
 * true, or activates the description object, calls its Init and returns false. TutorialEnd saves
 * the flag and destroys this object; DescriptionAnimationEnd calls it from the description
 * manager.
 */
namespace ViewLogic
{
	using Extention;
	using UnityEngine;
	using AnimationOrTween;

	public class TutorialDungeonViewManager : SingletonMonoBehaviourFast<TutorialDungeonViewManager>
	{

		[SerializeField]
		private GameObject _TutorialManagerObject;


		public bool Init()
		{
			if( IsTutorialCheck() )
			{
				//	チュートリアルフラグが完了フラグになっていたら
				//	チュートリアルは飛ばす
				TutorialEnd();
				return true;
			}

			
			// The object is activated before its Init so that its Update runs and starts reading
			// clicks.
			_TutorialManagerObject.SetActive( true );
			_TutorialManagerObject.GetComponent<TutorialDungeonDescriptionAnimationManager>().Init();


			return false;
		}

		public bool IsTutorialCheck()
		{
			bool ret = false;

			//セーブデータから、チュートリアルフラグを読み込む
			ret = TutorialPlayerPrefs.TutorialGetBool( "DUNGEON_TUTORIAL_FLAG_KEY" );
			return ret;
		}

		public void TutorialEnd()
		{
			//チュートリアルフラグをセーブ
			TutorialPlayerPrefs.TutorialSetBool( "DUNGEON_TUTORIAL_FLAG_KEY", true );

			//チュートリアルフラグをセーブ
			TutorialPlayerPrefs.TutorialFlush();
			
			//マネージャー削除
			Destroy( gameObject );
		}

		//	更新
		void Update()
		{
		}
	}
}
