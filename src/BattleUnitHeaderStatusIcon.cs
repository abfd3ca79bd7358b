/*
 * Drives a unit's battle header badge: a portrait, HP and SP gauges shown by scaling black mask
 * sprites, up to five limit-break markers and an HP number. Init and the ChangeHeaderIcon methods
 * only record targets, and Update eases the gauges and the number toward them each frame, while
 * the Immediately variants snap at once. With no portrait texture assigned, the HP sprite itself
 * is scaled rather than its mask.
 */
using UnityEngine;
using System.Collections.Generic;

public class BattleUnitHeaderStatusIcon : MonoBehaviour
{
    [SerializeField]
    private UITexture _iconTexture;
    
    [SerializeField]
    private GameObject _hp;

    [SerializeField]
    private GameObject _sp;

    [SerializeField]
    private GameObject _hpBlack;

    [SerializeField]
    private GameObject _spBlack;

    [SerializeField]
    private UILabel _lv;

    [SerializeField]
    private UILabel _lvValue;

    [SerializeField]
    private UILabel _hpText;

    /// <summary>
    /// Shown HP value; Update moves it toward _hpChangeValue, the target.
    /// </summary>
    public float _hpCounter = 0;

    public float _hpChangeValue = 0;

    private int _LimitBreak = 0;

    /// <summary>
    /// Gauge targets run from 0 (empty) to 1 (full); the masks are scaled to one minus the value.
    /// </summary>
    private float _hpMovePos = 0;

    private float _spMovePos = 0;

    private bool _ownsIconTexture = false;

    public void SetHpText(string text)
    {
        _hpText.text = text;
    }
    public void Init(string hp, Api.QuestDungeonEntity.UnitInfo unit_info, List<Api.ContentsEntity.Contents> contentsList, string heroIconID = "")
    {
        // A previous icon texture created for this badge is destroyed before replacement; icons
        // loaded from resources are shared and are left alone.
        if (_ownsIconTexture)
        {
            Destroy(_iconTexture.mainTexture);
        }
        _ownsIconTexture = heroIconID == string.Empty;
        Texture2D texture = null;

        if (heroIconID == string.Empty)
        {
            int thumbnail_mode = 371;
            texture = Helper.ContentsHandler.UnitTextueMaterial(unit_info.unit_id, thumbnail_mode.ToString(), contentsList, 538, 694, 0, unit_info.image_id);
        }
        else if(heroIconID=="1100020")
        {
            texture = Resources.Load("Texture/HeroIcon") as Texture2D;
        }
        else
        {
            texture = Resources.Load("Texture/HeroineIcon") as Texture2D;
        }
        _iconTexture.mainTexture = texture;

        // Hides all limit-break markers and sets both gauge targets to empty until a Change call
        // supplies real values.
        SetLimitBreak(0);
        _hpMovePos = 0;
        _spMovePos = 0;

        _hpText.text = hp;
        // int.Parse throws on a non-numeric hp; equal counter and target mean there is no count
        // animation at start.
        _hpCounter = int.Parse(_hpText.text);
        _hpChangeValue = int.Parse(_hpText.text);
    }

    //ゲストUI初期化
    public void Init(string lv = "")
    {
        //ゲストなので仕方なくゲージMAXにしておく
        _hpMovePos = 1;

        //緊急応援ならポンジョのレベルヘッダーを作らない
        if (lv == string.Empty)
        {
            _lv.text = string.Empty;
        }
        //ランク表示ならレベルを表示する
        if (_lvValue != null)
        {
            _lvValue.text = lv;
        }
    }

    //限界突破上限
    public void SetLimitBreak(int limitbreak)
    {
        //オートバトル中なら最大行動回数なので
        if (SingletonMonoBehaviourFast<ViewLogic.BattleView>.Instance != null && ViewLogic.BattleView.Instance._fromAutoBattle)
        {
            limitbreak = 0;
        }

        _LimitBreak = limitbreak;
        //権天使最大限界突破回数計算
        for (int i = 0, size = 5; i < size; i++)
        {
            // Needs at least five children; child i shows when the count exceeds i, so a count of
            // 3 shows children 0 to 2.
            this.gameObject.transform.GetChild(i).gameObject.SetActive(false);
            if (_LimitBreak > i)
            {
                this.gameObject.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    public void ChangeHeaderIconHP(float calculatedHP)
    {
        // Target only; the mask catches up over later frames.
        _hpMovePos = calculatedHP;
    }

    public void ChangeHeaderIconHPImmediately(float calculatedHP)
    {
        _hpMovePos = calculatedHP;
        if (_iconTexture != null)
        {
            // A value of 0.25 gives a mask scale of 0.75; without a portrait nothing snaps here
            // and Update scales the HP sprite instead.
            _hpBlack.transform.localScale = new Vector3(1 - _hpMovePos, 1, 1);
        }
    }

    public void ChangeHeaderIconSP(float calculatedSP)
    {
        _spMovePos = calculatedSP;
    }

    public void ChangeHeaderIconSPImmediately(float calculatedSP)
    {
        _spMovePos = calculatedSP;
        if (_iconTexture != null)
        {
            _spBlack.transform.localScale = new Vector3(1 - _spMovePos, 1, 1);
        }
    }

    public void ChangeHeaderIconHPTextImmediately(int calculatedHP)
    {
        // Equal target and shown value stop Update's count animation at once.
        _hpChangeValue = calculatedHP;
        _hpCounter = calculatedHP;
        _hpText.text = calculatedHP.ToString();
    }

    // Update is called once per frame
    void Update()
    {
        //ヘッダーのマスクを動かす
        //逆ベクトルで計算してるので、0になる時は0.9999になってしまう
        if (_hp != null && _hpBlack != null)
        {
            if (_iconTexture != null)
            {
                // Each frame closes a deltaTime share of the gap, easing out: a mask at 0 with
                // target 0.4 must reach 0.6, and at 0.02 s the first step is 0.012. Exact equality
                // is rare, so tiny steps keep running.
                if (1 - _hpBlack.transform.localScale.x != _hpMovePos)
                {

                    Vector3 move = new Vector3((1.0f - _hpMovePos - _hpBlack.transform.localScale.x) * Time.deltaTime, 0.0f, 0);
                    _hpBlack.transform.localScale = _hpBlack.transform.localScale + move;
                    // A mask wider than 0.7 means under 30 percent HP, so the bar turns red.
                    if (_hpBlack.transform.localScale.x > 0.7f)
                    {
                        _hp.GetComponent<UISprite>().color = new Color(1.0f, 0.0f, 0.0f);
                    }
                    else
                    {
                        _hp.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f);
                    }
                }
            }
            //ウルザみたいなピクセル絵を真ん中からスケール0にするとえらい事になるので、その防止
            //リーダーとハート表示の方向違うから一緒に出来ない。誰か仕様統一して…
            else
            {
                // Same easing on the HP sprite's own scale, red below 0.3, keeping its current
                // alpha.
                if (_hp.transform.localScale.x != _hpMovePos)
                {
                    Vector3 move = new Vector3((_hpMovePos - _hp.transform.localScale.x ) * Time.deltaTime, 0.0f, 0);
                    _hp.transform.localScale = _hp.transform.localScale + move;
                    if (_hp.transform.localScale.x < 0.3f)
                    {
                        _hp.GetComponent<UISprite>().color = new Color(1.0f, 0.0f, 0.0f, _hp.GetComponent<UISprite>().color.a);
                    }
                    else
                    {
                        _hp.GetComponent<UISprite>().color = new Color(1.0f, 1.0f, 1.0f, _hp.GetComponent<UISprite>().color.a);
                    }
                }
            }
        }

        //SPを動かす
        if (_sp != null)
        {
            // _spBlack must be assigned whenever _sp is.
            if (1 - _spBlack.transform.localScale.x != _spMovePos)
            {
                Vector3 move = new Vector3((1.0f - _spMovePos - _spBlack.transform.localScale.x) * Time.deltaTime, 0.0f, 0);
                _spBlack.transform.localScale = _spBlack.transform.localScale + move;
            }
        }

        //HPの数値を動かす
        if (_hpText != null && (int)_hpChangeValue != (int)_hpCounter)
        {
            float changevalue = _hpChangeValue - _hpCounter;

            //プラス
            if (changevalue > 0)
            {
                // A gap under 1 jumps by one and is then clamped: a counter at 4.9 heading to 5.2
                // becomes 5.9, then 5.2.
                if (changevalue < 1.0f)
                {
                    _hpCounter++;
                }
                else
                {
                    // Larger gaps move by twice the deltaTime share per frame: from 100 toward 200
                    // at 0.02 s the first step adds 4.
                    _hpCounter += (changevalue * Time.deltaTime * 2.0f);
                }
                //最後は問答無用で綺麗にする
                if (_hpCounter >= _hpChangeValue)
                {
                    _hpCounter = _hpChangeValue;
                }
                _hpText.text = ((int)_hpCounter).ToString();
            }

            //マイナス
            if (changevalue < 0)
            {
                // Decreases use only the proportional step; the clamp below stops exactly on the
                // target.
                _hpCounter += (changevalue * Time.deltaTime * 2.0f);
                //最後は問答無用で綺麗にする
                if (_hpCounter <= _hpChangeValue)
                {
                    _hpCounter = _hpChangeValue;
                }
                _hpText.text = ((int)_hpCounter).ToString();
            }
        }
    }
}
