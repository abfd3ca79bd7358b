/*
 * Shows a data transfer warning panel that blocks scene taps while it is open and offers two
 * exits. Opening the options view keeps the menu and quest layers locked and sets a static flag.
 * Closing unlocks them and restores the map character and banner. Both exits store the same
 * player-prefs key and destroy the panel.
 */
namespace ViewLogic
{
	using UnityEngine;
	using ButtonManager;
	using Extention;

	public class DataTransferWarningPanel : SingletonMonoBehaviourFast<DataTransferWarningPanel>
	{
		[SerializeField]
		GameObject _option;
		[SerializeField]
		ScreenRaycaster _raycast;
		[SerializeField]
		GameObject _mapCharacter;
		[SerializeField]
		GameObject _webViewBanner;

		/// <summary>
		/// Static, so it outlives the destroyed panel; Init clears it and MenuOptionButton sets it.
		/// </summary>
		public static bool _isFromDataTransferWarningPanel = false;

		/// <summary>
		/// Re-disables the raycaster every frame the panel exists, so scene taps stay blocked while
		/// it is shown.
		/// </summary>
		void Update()
		{
			if (_raycast.enabled)
			{
				_raycast.enabled = false;
			}
		}

		public void Init()
		{
			MainQuestButtonManager.Instance.MenuLayerHandler(true);
			MainQuestButtonManager.Instance.QuestLayerHanler(true);
			_raycast.enabled = false;
			_isFromDataTransferWarningPanel = false;
		}

		public void MenuOptionButton()
		{
			CriSoundManager.sePlayCue(9105);

			MainQuestButtonManager.Instance.MenuLayerHandler(true);
			MainQuestButtonManager.Instance.QuestLayerHanler(true);
			_raycast.enabled = false;

			// An already active options view is left as is rather than initialised again.
			if (_option != null && !_option.activeSelf)
			{
				_option.GetComponent<OptionView>().Init();
				_option.SetActive(true);
			}

			// Flushed at once so the dismissal is stored before the panel is destroyed.
			CommonPlayerPrefs.CommonSetBool("FIRST_DATA_TRANSFER_WARANING", true);
			CommonPlayerPrefs.CommonFlush();

			_isFromDataTransferWarningPanel = true;
			Destroy(this.gameObject);
		}

		public void MenuCloseButton()
		{
			CriSoundManager.sePlayCue(9106);

			MainQuestButtonManager.Instance.QuestLayerHanler(false);
			MainQuestButtonManager.Instance.MenuLayerHandler(false);
			// Closing reverses the lock: both layers are released and raycasts reach the scene
			// again.
			_raycast.enabled = true;

			if (_mapCharacter != null)
			{
				_mapCharacter.SetActive(true);
				_mapCharacter.GetComponent<MeshRenderer>().enabled = true;
			}

			if (_webViewBanner != null)
			{
				_webViewBanner.SetActive(true);
			}

			CommonPlayerPrefs.CommonSetBool("FIRST_DATA_TRANSFER_WARANING", true);
			CommonPlayerPrefs.CommonFlush();

			Destroy(this.gameObject);
		}
	}
}
