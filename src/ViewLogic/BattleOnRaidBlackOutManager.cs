/*
 * Slides this panel across the screen as a cover, using a per-frame state machine. Other code sets
 * _state to LEFT_START or RIGHT_START, which jumps the panel offscreen to -600 or 600. The
 * matching IN state eases it to the centre and keeps it there until the OUT state is set. OUT
 * eases it toward the opposite side and then falls back to NONE, which parks it at x 600.
 */
using UnityEngine;
using Api;
namespace ViewLogic{
	/// <summary>
	/// バトル画面フェードマネージャー.
	/// </summary>
	public class BattleOnRaidBlackOutManager : SingletonMonoBehaviourFast<BattleOnRaidBlackOutManager>
	{
		/// <summary>
		/// 現在の状態.
		/// </summary>
		public FADE_STATE _state;

		/// <summary>
		/// フェード状態.
		/// </summary>
		public enum FADE_STATE{

			/// <summary>
			/// なし.
			/// </summary>
			NONE,
			/// <summary>
			/// 左開始.
			/// </summary>
			LEFT_START,
			/// <summary>
			/// 左侵入.
			/// </summary>
			LEFT_IN,
			/// <summary>
			/// 左離脱.
			/// </summary>
			LEFT_OUT,
			/// <summary>
			/// 右開始.
			/// </summary>
			RIGHT_START,
			/// <summary>
			/// 右侵入.
			/// </summary>
			RIGHT_IN,
			/// <summary>
			/// 右離脱.
			/// </summary>
			RIGHT_OUT,
		};		void Start(){
			// Starts idle, so the panel is parked offscreen from the first Update.
			_state = FADE_STATE.NONE;
		}

		/// <summary>
		/// 毎フレーム実行.
		/// </summary>
		void Update ()
		{
			switch (_state) {
			case FADE_STATE.RIGHT_START:
				this.gameObject.transform.localPosition = new Vector3(600,0,0);
				_state = FADE_STATE.RIGHT_IN;
				break;
			case FADE_STATE.RIGHT_IN:
				Vector3 vecR = this.gameObject.transform.localPosition;
				Vector3 vecRM = new Vector3 (0, 0, 0);
				vecRM -= vecR;
				// Each frame covers 10 times deltaTime of the remaining gap. From 600 at deltaTime
				// 0.016, the panel moves 96 to 504. It snaps to 0 once x drops below 1. This state
				// never ends by itself.
				vecR += (vecRM * Time.deltaTime * 10);
				if (vecR.x < 1)vecR = new Vector3 (0, 0, 0);
				this.gameObject.transform.localPosition = vecR;
				break;
			case FADE_STATE.RIGHT_OUT:
				Vector3 vecR2 = this.gameObject.transform.localPosition;
				Vector3 vecRM2 = new Vector3 (-600, 0, 0);
				vecRM2-= vecR2;
				vecR2 += (vecRM2 * Time.deltaTime * 10);
				// A right entry leaves to the left. Once past -599 the state returns to NONE
				// without writing the final position, and NONE then moves the panel to 600 the
				// next frame.
				if (vecR2.x < -599) {
					_state = FADE_STATE.NONE;
					return;
				}
				this.gameObject.transform.localPosition = vecR2;
				break;


			case FADE_STATE.LEFT_START:
				this.gameObject.transform.localPosition = new Vector3(-600,0,0);
				_state = FADE_STATE.LEFT_IN;
				break;
			case FADE_STATE.LEFT_IN:
				Vector3 vecL = this.gameObject.transform.localPosition;
				Vector3 vecLM = new Vector3 (0, 0, 0);
				vecLM -= vecL;
				vecL += (vecLM * Time.deltaTime * 10);
				// Mirror of the right-side entry: the panel comes in from -600 and snaps to 0 once
				// x rises above -1.
				if (vecL.x > -1)vecL = new Vector3 (0, 0, 0);
				this.gameObject.transform.localPosition = vecL;
				break;
			case FADE_STATE.LEFT_OUT:
				Vector3 vecL2 = this.gameObject.transform.localPosition;
				Vector3 vecLM2 = new Vector3 (600, 0, 0);
				vecLM2-= vecL2;
				vecL2 += (vecLM2 * Time.deltaTime * 10);
				// A left entry exits to the right, ending in NONE just past 599.
				if (vecL2.x > 599) {
					_state = FADE_STATE.NONE;
					return;
				}
				this.gameObject.transform.localPosition = vecL2;
				break;

			case FADE_STATE.NONE:
				// NONE rewrites the parked position every frame, so any outside move of the panel
				// is undone while it is idle.
				this.gameObject.transform.localPosition = new Vector3(600,0,0);
				return;
			}
		}
	}
}
