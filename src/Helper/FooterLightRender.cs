/*
 * Plays a looping, additive light movie on the child whose name matches the loaded scene. Init
 * stops that child's player, loads the fixed clip, starts preparing it and hides its renderer.
 * Update then calls Play every frame until Hide. Play starts the clip once it is Ready and shows
 * it once it is Playing. Show and Hide toggle the flag and the renderer.
 */
using UnityEngine;
using UniRx;
using UniRx.Triggers;
using CriMana;
using Api;

namespace Helper
{
	public class FooterLightRender : SingletonMonoBehaviourFast<FooterLightRender>
	{
		/// <summary>
		/// Set by Hide and cleared by Show; while set, Update stops driving playback.
		/// </summary>
		private bool isStop = false;

		void Update()
		{
			if (!isStop)
			{
				Play();
			}
		}

		/// <summary>
		/// CRIMovieControllの初期化
		/// </summary>
		public void Init()
		{
			if (GetLitingTargetObject() != null)
			{
				GetLitingTargetObject().GetComponent<CriManaMovieController>().Stop();
				GetLitingTargetObject().GetComponent<CriManaMovieController>().player.SetFile(null, "footer_light_render.usm");
				GetLitingTargetObject().GetComponent<CriManaMovieController>().player.Prepare();
				GetLitingTargetObject().GetComponent<CriManaMovieController>().player.Loop(true);
				GetLitingTargetObject().GetComponent<CriManaMovieController>().player.additiveMode = true;
				GetLitingTargetObject().GetComponent<MeshRenderer>().enabled = false;
			}
		}

		/// <summary>
		/// 再生
		/// </summary>
		public void Play()
		{
			if (GetLitingTargetObject() != null)
			{

				if (GetLitingTargetObject().GetComponent<CriManaMovieController>().player.status == Player.Status.Ready)
				{
					GetLitingTargetObject().GetComponent<CriManaMovieController>().Play();
				}
				if (GetLitingTargetObject().GetComponent<CriManaMovieController>().player.status == Player.Status.Playing)
				{
					GetLitingTargetObject().GetComponent<MeshRenderer>().enabled = true;
				}
			}
		}

		/// <summary>
		/// 表示
		/// </summary>
		public void Show()
		{
			isStop = false;
			if (GetLitingTargetObject() != null)
			{
				GetLitingTargetObject().GetComponent<MeshRenderer>().enabled = true;;
			}
		}

		/// <summary>
		/// 非表示
		/// </summary>
		public void Hide()
		{
			isStop = true;
			if (GetLitingTargetObject() != null)
			{
				GetLitingTargetObject().GetComponent<MeshRenderer>().enabled = false;
			}
		}

		/// <summary>
		///  流れたっているオブジェクトを返す
		/// </summary>
		/// <returns>The lighting target object.</returns>
		public GameObject GetLitingTargetObject()
		{
			// Each call rescans the children and returns the first whose name equals
			// Application.loadedLevelName, or null when none matches. In a scene with no matching
			// child, every method here does nothing.
			GameObject litingTargetObject = null;
			if (transform != null)
			{
				for (int i = 0; i < transform.childCount; i++)
				{
					if (transform.GetChild(i).name == Application.loadedLevelName)
					{
						litingTargetObject = transform.GetChild(i).gameObject;
						break;
					}
				}
			}
			return litingTargetObject;
		}
	}
}
