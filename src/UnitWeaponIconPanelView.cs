/*
 * Shows one weapon in an icon grid and turns touches on it into either a short tap or a long
 * press. Init stores the weapon and starts a texture load for the weapon. When unit_id is not "0"
 * it also loads the unit icon. It then lights the rarity markers and lets SortAfterParamSetter
 * choose between the rarity row and a single stat label, based on the weapon sort held by
 * UserStatusSortManager. OnPress records each touch, and Update counts the frames the finger stays
 * still; they share _pressFlag, _waitTime, _tapPosition and _tapPositionChange. An early release
 * calls SetWeaponInfo, and reaching 1.2 calls WeaponDetailOpenButton instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitWeaponIconPanelView : MonoBehaviour {
    /// <summary>
    /// アイコン
    /// </summary>
    [SerializeField]
    private GameObject _weapon;

    /// <summary>
    /// レアリティグループ
    /// </summary>
    [SerializeField]
    private GameObject _rarityGroup;

    /// <summary>
    /// レアリティ
    /// </summary>
    [SerializeField]
    private List<GameObject> _rarity;

    /// <summary>
    /// パラメータラベル
    /// </summary>
    [SerializeField]
    private GameObject _paramLabel;
    
    /// <summary>
    /// ユニットアイコン
    /// </summary>
    [SerializeField]
    private GameObject _unitIcon;

    /// <summary>
    /// フォーカス用スプライト
    /// </summary>
    [SerializeField]
    private GameObject _focus;

    /// <summary>
    /// アイコンのセットが完了しているかどうか
    /// </summary>
    private bool iconSet = false;

    /// <summary>
    /// 武器情報
    /// </summary>
    private Api.WeaponInfoEntity.WepontList _weaponInfo;

    /// <summary>
    /// 武器情報取得
    /// </summary>
    /// <value>The weapon info.</value>
    public Api.WeaponInfoEntity.WepontList WeaponInfo
    {
        get
        {
            return this._weaponInfo;
        }
        set
        {
            this._weaponInfo = value;
        }
    }

    /// <summary>
    /// 武器ID
    /// </summary>
    private string _weaponId;

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init(Api.WeaponInfoEntity.WepontList weaponInfo)
    {
        List<Api.ContentsEntity.Contents> contentsInfo = ViewLogic.UserStatusViewManager.UserStatusLocalData.contents_list;
        this._weaponInfo = weaponInfo;
        // _weaponId is kept apart from _weaponInfo because Update passes it to both the tap
        // handler and the long-press handler.
        this._weaponId = weaponInfo.weapon_id;

        //画像読み込み
        UITexture weaponTexture = this._weapon.GetComponent<UITexture>();
        Helper.ContentDownloadEngine.Instance.TexureLoadSet(weaponInfo.weapon_id, 361, contentsInfo, weaponTexture.gameObject, "S");

        //ユニット画像読み込み
        if (weaponInfo.unit_id != "0")
        {
            // This runs only when unit_id is not "0". Otherwise the unit icon keeps whatever
            // active state it already had, since nothing here hides it.
            UITexture unitTexture = this._unitIcon.GetComponent<UITexture>();
            Helper.ContentDownloadEngine.Instance.TexureLoadSet(weaponInfo.unit_id, 371, contentsInfo, unitTexture.gameObject, string.Empty);
            this._unitIcon.SetActive(true);
        }

        //レアリティ設定
        int rarityNum = int.Parse(weaponInfo.weapon_rarity);

        // Each of the five markers is hidden first and then re-shown by pattern, so _rarity needs
        // at least five entries. Rarity 1 lights index 2, rarity 3 lights 1 to 3 and rarity 5
        // lights all five. Rarity 2 lights 1 and 2, and rarity 4 lights 0 to 3; for these two,
        // each lit marker is moved 3 units right of its current x. Any other value leaves every
        // marker hidden.
        for (int i = 0; i < 5; i++)
        {
            this._rarity[i].gameObject.SetActive(false);

            if (rarityNum == 1)
            {
                if (i == 2)
                {
                    this._rarity[i].gameObject.SetActive(true);
                }
            }
            else if (rarityNum == 2)
            {
                if (i == 1 || i == 2)
                {
                    Vector3 defaultPosition = this._rarity[i].gameObject.transform.localPosition;
                    this._rarity[i].gameObject.transform.localPosition = new Vector3(defaultPosition.x + 3.0f, defaultPosition.y, defaultPosition.z);
                    this._rarity[i].gameObject.SetActive(true);
                }
            }
            else if (rarityNum == 3)
            {
                if (i == 1 || i == 2 || i == 3)
                {
                    this._rarity[i].gameObject.SetActive(true);
                }
            }
            else if (rarityNum == 4)
            {
                if (i == 0 || i == 1 || i == 2 || i == 3)
                {
                    Vector3 defaultPosition = this._rarity[i].gameObject.transform.localPosition;
                    this._rarity[i].gameObject.transform.localPosition = new Vector3(defaultPosition.x + 3.0f, defaultPosition.y, defaultPosition.z);
                    this._rarity[i].gameObject.SetActive(true);
                }
            }
            else if (rarityNum == 5)
            {
                this._rarity[i].gameObject.SetActive(true);
            }
        }

        //混在中のソートに合わせてレアリティかパラメータを表示
        SortAfterParamSetter(weaponInfo);
    }

    /// <summary>
    /// ソート後パラメータ表示用
    /// </summary>
    /// <param name="weaponInfo"></param>
    private void SortAfterParamSetter(Api.WeaponInfoEntity.WepontList weaponInfo)
    {
        // isChange stays true for every stat sort, and the check after the switch then swaps the
        // rarity row for the stat label. Only the default case clears it and shows the rarity row
        // instead. RARITY (1) and GET_DATE (3) reach that case, and so does the initial weapon
        // state of 1.
        bool isChange = true;

        switch (SingletonMonoBehaviourFast<ViewLogic.UserStatusSortManager>.Instance._weaponState)
        {
            case ViewLogic.ParameterWeaponSortType.Lv:
                this._paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_lv;
                break;
            case ViewLogic.ParameterWeaponSortType.Atk:
                this._paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_atk;
                break;
            case ViewLogic.ParameterWeaponSortType.Agi:
                this._paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_agi;
                break;
            case ViewLogic.ParameterWeaponSortType.Sp:
                this._paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_sp;
                break;
            case ViewLogic.ParameterWeaponSortType.Hp:
                this._paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_hp;
                break;
            case ViewLogic.ParameterWeaponSortType.Def:
                this._paramLabel.GetComponent<UILabel>().text = weaponInfo.weapon_def;
                break;
            default:
                isChange = false;
                this._rarityGroup.SetActive(true);
                this._paramLabel.SetActive(false);
                break;
        }

        if (isChange)
        {
            this._rarityGroup.SetActive(false);
            this._paramLabel.SetActive(true);
        }
    }

    /// <summary>
    /// 長押し処理用フラグ
    /// </summary>
    private bool _pressFlag;
    
    /// <summary>
    /// 時間
    /// </summary>
    private float _waitTime;

    /// <summary>
    /// タップ位置（ドラッグ開始位置）
    /// </summary>
    private float _tapPosition;

    /// <summary>
    /// タップ位置変更ステータス
    /// </summary>
    private bool _tapPositionChange;

    /// <summary>
    /// 押されていて移動していないかどうか
    /// </summary>
    /// <param name="pressFlag"></param>
    private void OnPress(bool pressFlag)
    {
        // NGUI sends true on touch down and false on release. A new touch zeroes the counter and
        // takes the shared UnitDetailView._xPosition as the reference point for detecting
        // movement.
        if (pressFlag)
        {
            this._waitTime = 0.0f;
            this._tapPosition = ViewLogic.UnitDetailView._xPosition;
            this._tapPositionChange = false;
        }
        else
        {
            //押されていて移動していないかどうか
            if (this._tapPositionChange)
            {
                // A release after the finger drifted zeroes the counter, so the tap branch in
                // Update, which needs at least 0.2, cannot fire for that touch.
                this._waitTime = 0.0f;
            }
        }
        
        //長押しUpdateを折る処理
        this._pressFlag = pressFlag;
    }

    /// <summary>
    /// 更新処理
    /// </summary>
    private void Update()
    {
        // While pressed, _waitTime grows by 0.1 per frame, not per second, as long as the x stays
        // within 0.5 of the press point. Drifting outside that band only sets _tapPositionChange
        // and freezes the count. For example, twelve still frames reach 1.2 and trigger the long
        // press below.
        if (this._pressFlag)
        {
            if (this._tapPosition - 0.5f <= ViewLogic.UnitDetailView._xPosition &&
                ViewLogic.UnitDetailView._xPosition <= this._tapPosition + 0.5f)
            {
                this._waitTime += 0.1f;
            }
            else
            {
                this._tapPositionChange = true;
            }
        }
        else
        {
            // After release, a count from about 0.2 up to, but not including, 1.2 counts as a tap.
            // The count is zeroed first so the following frames do not fire the tap again.
            if (0.2f <= this._waitTime && this._waitTime < 1.2f)
            {
                this._waitTime = 0.0f;
                SingletonMonoBehaviourFast<ViewLogic.UnitDetailPanelView>.Instance.SetWeaponInfo(_weaponId, this._focus);
            }
        }

        //長押し
        if (1.2f <= this._waitTime)
        {
            // This check runs every frame, pressed or not. Clearing _pressFlag stops the count, so
            // the long press fires once per touch even while the finger stays down.
            this._waitTime = 0.0f;
            this._pressFlag = false;
            SingletonMonoBehaviourFast<ButtonManager.UserStatusButtonManager>.Instance.WeaponDetailOpenButton(_weaponId);
        }
    }
}
