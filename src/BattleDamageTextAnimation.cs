/*
 * Builds a floating damage or heal number one character at a time, each as its own label
 * instantiated from JumpTextPrefab under this object. Init first works out a multiplier from the
 * attacker's and target's attribute and type tables in Api.QuestDungeonApplication._localData. It
 * turns that multiplier into one of five color and size tiers and spawns the first character.
 * Update then spawns the remaining characters on a timer, pulses their scale or fades their alpha,
 * and destroys every label and this GameObject when the effect ends. Init must run before Update
 * does any work, because all state is shared through the fields.
 */
using UnityEngine;
using System.Collections.Generic;
using ViewLogic;

public class BattleDamageTextAnimation : MonoBehaviour {

	//ダメージ文字色
	public enum DAMAGE_COLOR{
		TINY,
		SMALL,
		NORMAL,
		BIG,
		// ダメージ変動値追加
		HUGE,
	}


	//作成した文字のインデックス
	int _CreateTextIndex;

	//作成からの時間
	float _time;

	//アンカーポイント
	private int _anchorPoint;

	//x座標のばらつき
	private int _randomPosX;

	//y座標のばらつき
	private int _randomPosY;

	// 拡大演出 true
	private bool _scaleAnimation;
	// カラー変化
	private Color _colorTop;
	private Color _colorBottom;
	// NGUI位置情報バックアップ用
	private Vector3 _positionBackup;

	//何個作成されたか
	private List<GameObject> _TextObjectList = new List<GameObject>();

	//表示する文字
	private string _showText = string.Empty;

	//新しい文字を作るまでのスペース時間(速さ)
	private float SPACE_ONE_TEXT_TIME = 0.01f;

	//文字のサイズ
	private int _oneTextSize = 30;

	private int _depth = -1;

	// 初期化
	public void Init(string showText,int textsize = 8,bool scaleAnimation = false,
	                 BattleCharacterBase myChara = null,BattleCharacterBase targetChara = null,
	                 bool healFlag = false,
	                 int depth = -1 )
	{
		// Update stays idle until Init adds the first label to _TextObjectList. showText needs at
		// least one character, because Init always spawns index 0 at the end.
		_time = 0;
		_CreateTextIndex = 0;
		
		_showText = showText;
		_anchorPoint = -(showText.Length / 2) * textsize;
		
		_oneTextSize = textsize;
		
		_scaleAnimation = scaleAnimation;
		
		// バックアップ
		_positionBackup = gameObject.transform.localPosition;
		
		// 深度設定
		_depth = depth;

		// -------------------------------------------------------
		// タイプ相性・属性相性→ダメージ量 倍率
		// -------------------------------------------------------
		float attributeValue = 1;
		float typeValue = 1;
		// Both multipliers start at 1 and stay 1 when either character is null, when both are
		// units or both are monsters, or when no table row matches.
		if((myChara != null)&&(targetChara != null) )
		{
			// 属性の数値
			if(((myChara._unitInfo != null)&&(targetChara._monsterInfo != null)) ||
			   ((myChara._monsterInfo != null)&&(targetChara._unitInfo != null))){
				// The side that has _unitInfo decides direction: a unit attacker reads
				// unit_attack_param, and a monster attacker reads monster_attack_param with the
				// roles swapped in the lookup.
				if(myChara._unitInfo != null){
					// ユーザー攻撃 → ターゲット敵
					for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_attribute_list.Count ; i++){
						// Only the first row whose attribute_id matches the attacker is used. The
						// weak check runs after the strength check, so if the target matches both
						// ids, weak_param wins.
						if(Api.QuestDungeonApplication._localData.mst_attribute_list[i].attribute_id == myChara._unitInfo.attribute_id){
							// 属性的に相性がいいならば
							if(targetChara._monsterInfo.attribute_id ==Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_attribute_id)
								attributeValue = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_param);

							// 属性的に相性が悪いのならば
							if(targetChara._monsterInfo.attribute_id ==Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_attribute_id)
								attributeValue = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_param);
						
							break;
						}
					}
					
					// タイプの相性
					for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_style_battle_list.Count ; i++){
						// The type row must match the unit's style_type_id and the monster's
						// monster_type_id together; the first such pair is used.
						if((myChara._unitInfo.style_type_id == Api.QuestDungeonApplication._localData.mst_style_battle_list[i].style_type_id)
						   && (targetChara._monsterInfo.monster_type_id == Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_type_id)){
							typeValue = float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].unit_attack_param);
							break;
						}
					}
				}
				// モンスター攻撃 → ユーザー
				else{
					for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_attribute_list.Count ; i++){
						if(Api.QuestDungeonApplication._localData.mst_attribute_list[i].attribute_id == myChara._monsterInfo.attribute_id){
							// 属性的に相性がいいならば
							if(targetChara._unitInfo.attribute_id ==Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_attribute_id)
								attributeValue = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_param);
							
							// 属性的に相性が悪いのならば
							if(targetChara._unitInfo.attribute_id ==Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_attribute_id)
								attributeValue = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_param);
							
							break;
						}
					}
					// タイプの相性
					for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_style_battle_list.Count ; i++){
						if((targetChara._unitInfo.style_type_id == Api.QuestDungeonApplication._localData.mst_style_battle_list[i].style_type_id)
						   &&(myChara._monsterInfo.monster_type_id == Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_type_id)){
							typeValue = float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_attack_param);
							break;
						}
					}
				}
			}
		}
		
		// Each raw multiplier is snapped to 2, 1 or 0.5 by comparing it with the midpoint of its
		// table's range. For example, strength_param values peaking at 1.5 and weak_param values
		// bottoming at 0.5 give an average of 1.0. A raw 1.5 then becomes 2, 1.0 stays 1, and 0.8
		// becomes 0.5. The comparison uses exact float equality, so only a value equal to the
		// midpoint maps to 1.
		if((myChara != null)&&(targetChara != null) ){
			// 最大値
			float max = 0;
			// 最小値
			float min = 100;
			
			// 属性的にレートを算出(属性の最大値 + 属性の最小値) / 2
			for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_attribute_list.Count ; i++){
				// MAX算出
				if( float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_param) >= max )max = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].strength_param);
				// MIN算出
				if( float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_param) <= min )min = float.Parse(Api.QuestDungeonApplication._localData.mst_attribute_list[i].weak_param);
			}
			
			// (属性の最大値 + 属性の最小値) / 2
			float average = (max + min) * 0.5f;
			// 平均値より低いかどうか
			if(attributeValue > average ){
				// 上
				attributeValue = 2;
			}
			else if(attributeValue == average ){
				// 真ん中
				attributeValue = 1;
			}
			else if(attributeValue < average ){
				// 下
				attributeValue = 0.5f;
			}
			
			
			// タイプ的にレートを算出
			max = 0;
			min = 100;
			if(myChara._unitInfo != null){
				// max and min are reset after the attribute pass, so the type
				// midpoint spans the type table alone.
				for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_style_battle_list.Count ; i++){
					// MAX算出
					if( float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].unit_attack_param) >= max )max = float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].unit_attack_param);
					// MIN算出
					if( float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].unit_attack_param) <= min )min = float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].unit_attack_param);
				}
			}
			// モンスター
			else{
				for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_style_battle_list.Count ; i++){
					// MAX算出
					if( float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_attack_param) >= max )max = float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_attack_param);
					// MIN算出
					if( float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_attack_param) <= min )min = float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_attack_param);
				}
			}
			// 平均値
			average = (max + min) * 0.5f;
			// 平均値より低いかどうか
			if(typeValue > average ){
				// 上
				typeValue = 2;
			}
			else if(typeValue == average ){
				// 真ん中
				typeValue = 1;
			}
			else if(typeValue < average ){
				// 下
				typeValue = 0.5f;
			}
		}

		// Because both factors are 2, 1 or 0.5 (or 1 and 1 when bucketing was skipped), the
		// product is one of 4, 2, 1, 0.5 or 0.25. Exactly one of the five tier blocks below
		// therefore sets the colors, for example 2 × 0.5 = 1 gives the normal tier.
		attributeValue *= typeValue;

		//【大ダメージ】==========================
		//最大=========
		// 通常の4倍
		if(attributeValue == 4f){
			// The tier sizes 20, 17, 15, 13 and 10 apply only when scaleAnimation is true;
			// otherwise the check after the tiers restores the caller's textsize and keeps only
			// the tier colors.
			_colorTop = BattleTypeConstFloats.TOP_DAMAGE_COLOR_HUGE;
			_colorBottom = BattleTypeConstFloats.BOTTOM_DAMAGE_COLOR_HUGE;
			
			_oneTextSize = 20;
		}
		//大======
		// 通常の2倍表示
		if(attributeValue == 2f){
			_colorTop = BattleTypeConstFloats.TOP_DAMAGE_COLOR_BIG;
			_colorBottom = BattleTypeConstFloats.BOTTOM_DAMAGE_COLOR_BIG;
			
			_oneTextSize = 17;
		}
		//【通常】==========================
		// 通常
		if(attributeValue == 1f){
			_colorTop = BattleTypeConstFloats.TOP_DAMAGE_COLOR_NORMAL;
			_colorBottom = BattleTypeConstFloats.BOTTOM_DAMAGE_COLOR_NORMAL;
			_oneTextSize = 15;
		}
		//【小ダメージ】==========================
		//小=========
		// 通常の半分
		if(attributeValue == 0.5f){
			_colorTop = BattleTypeConstFloats.TOP_DAMAGE_COLOR_SMALL;
			_colorBottom = BattleTypeConstFloats.BOTTOM_DAMAGE_COLOR_SMALL;
			
			_oneTextSize = 13;
		}
		//最小=======
		// 通常の1/4
		if(attributeValue == 0.25f){
			_colorTop = BattleTypeConstFloats.TOP_DAMAGE_COLOR_TINY;
			_colorBottom = BattleTypeConstFloats.BOTTOM_DAMAGE_COLOR_TINY;
			
			_oneTextSize = 10;
		}
		
		// Without the scale effect, the caller's size always wins over the tier size.
		if(!scaleAnimation)_oneTextSize = textsize;
		
		// 回復時の文字
		if(healFlag){
			// Healing replaces both gradient colors with HEALING_COLOR whatever tier was chosen.
			// It uses size 15 in scale mode and the caller's textsize otherwise.
			_colorTop = BattleTypeConstFloats.HEALING_COLOR;
			_colorBottom = BattleTypeConstFloats.HEALING_COLOR;
			
			_oneTextSize = 15;
			if(!scaleAnimation)_oneTextSize = textsize;
		}
		
		// The anchor is recomputed from the final size so the text starts left of center. The
		// halving is integer, so "1234" and "12345" at size 15 both start at -30.
		_anchorPoint = -(showText.Length / 2) * _oneTextSize;
		// 各文字の初期位置
		if(_scaleAnimation){
			// Scale mode spawns each label at three times normal scale with _moveFlag false.
			// Update shrinks the labels while _time is short and places characters exactly
			// _oneTextSize apart.
			GameObject child = Instantiate(Resources.Load("Prefab/UseBasePrefab/JumpTextPrefab")) as GameObject;
			child.transform.parent = gameObject.transform;
			child.transform.localScale = new Vector3(3, 3, 1);
			child.transform.localPosition = new Vector3(_randomPosX + _anchorPoint + _CreateTextIndex * _oneTextSize,_randomPosY,0);
			child.GetComponent<UILabel>().text = _showText[_CreateTextIndex].ToString();
			child.GetComponent<UILabel>().fontSize = _oneTextSize;
			child.GetComponent<UILabel>().gradientTop = _colorTop;
			child.GetComponent<UILabel>().gradientBottom = _colorBottom;
			child.GetComponent<UILabel>().depth = _depth;
			child.AddComponent<JumpMotionIcon>();
			child.GetComponent<JumpMotionIcon>()._jumpLoop = false;
			child.GetComponent<JumpMotionIcon>()._moveFlag = false;
			
			_TextObjectList.Add(child);
			//最初の文字を出したの＋１しとく
			_CreateTextIndex++;
		}else{
			// Plain mode spawns labels at scale 1 with _moveFlag true. The first character sits at
			// the anchor, and later ones get the 10% wider spacing used in Update.
			GameObject child = Instantiate(Resources.Load("Prefab/UseBasePrefab/JumpTextPrefab")) as GameObject;
			child.transform.parent = gameObject.transform;
			child.transform.localScale = new Vector3(1, 1, 1);
			child.transform.localPosition = new Vector3(_randomPosX + _anchorPoint,_randomPosY,0);
			child.GetComponent<UILabel>().text = showText[_CreateTextIndex].ToString();
			child.GetComponent<UILabel>().fontSize = _oneTextSize;
			child.GetComponent<UILabel>().gradientTop = _colorTop;
			child.GetComponent<UILabel>().gradientBottom = _colorBottom;
			child.GetComponent<UILabel>().depth = _depth;
			child.AddComponent<JumpMotionIcon>();
			child.GetComponent<JumpMotionIcon>()._jumpLoop = false;
			child.GetComponent<JumpMotionIcon>()._moveFlag = true;
			
			_TextObjectList.Add(child);
			//最初の文字を出したの＋１しとく
			_CreateTextIndex++;
		}
	}
	
	
	//文字のクリア---------------
	public void ClearAllText(){
		// Destroys every label spawned so far; this component and its GameObject remain.
		foreach(GameObject obj in _TextObjectList){
			Destroy(obj);
		}
	}
	
	//文字を作る
	void Update () {

		// An empty list means Init has not run yet, so no time is counted.
		if(_TextObjectList.Count == 0)return;

		//経過時間を加算
		_time += Time.deltaTime;

		// 拡大
		if(_scaleAnimation){
			// Every label scales together as 2 - 20·_time: 2 at _time 0, 1.5 at 0.025 and 1 at
			// 0.05. Because _time resets at each new character, the whole text re-pulses once per
			// spawn.
			if(_time <= 0.05){
				foreach(GameObject obj in _TextObjectList){
					obj.gameObject.transform.localScale = new Vector3(2 - _time * 20,2 - _time * 20, 1);
				}
			}else{
				foreach(GameObject obj in _TextObjectList){
					obj.gameObject.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}

		//最後の文字のインデックスを超えていないどうか
		if(_showText.Length > _CreateTextIndex)
		{
			// At most one character is created per frame, because _time returns to 0 after each
			// spawn. Scale mode waits 0.1 s per character; plain mode waits SPACE_ONE_TEXT_TIME.
			if(_scaleAnimation){
				if(_time >= 0.1f){
					GameObject child = Instantiate(Resources.Load ("Prefab/UseBasePrefab/JumpTextPrefab")) as GameObject;
					child.transform.parent = gameObject.transform;
					child.transform.localScale = new Vector3(3,3,1);
					child.transform.localPosition = new Vector3(_randomPosX + _anchorPoint + _CreateTextIndex * _oneTextSize,_randomPosY,0);
					child.GetComponent<UILabel>().text = _showText[_CreateTextIndex].ToString();
					child.GetComponent<UILabel>().fontSize = _oneTextSize;
					child.GetComponent<UILabel>().gradientTop = _colorTop;
					child.GetComponent<UILabel>().gradientBottom = _colorBottom;
					child.GetComponent<UILabel>().depth = _depth;
					child.AddComponent<JumpMotionIcon>();
					child.GetComponent<JumpMotionIcon>()._jumpLoop = false;
					child.GetComponent<JumpMotionIcon>()._moveFlag = false;
					
					//作成した文字を記録したリストに入れる
					_TextObjectList.Add(child);
					
					//次の文字を出したの＋１しとく
					_CreateTextIndex++;
					
					//時間を初期化
					_time = 0;
				}
			}else{
				if(_time >= SPACE_ONE_TEXT_TIME){
					GameObject child = Instantiate(Resources.Load("Prefab/UseBasePrefab/JumpTextPrefab")) as GameObject;
					child.transform.parent = gameObject.transform;
					child.transform.localScale = new Vector3(1,1,1);
					// Plain mode steps by 1.1 × size, so at size 15 the character at index 2 sits
					// 33 units right of the anchor.
					child.transform.localPosition = new Vector3(_randomPosX + _anchorPoint + _CreateTextIndex * (_oneTextSize + _oneTextSize * 0.1f),_randomPosY,0);
					child.GetComponent<UILabel>().text = _showText[_CreateTextIndex].ToString();
					child.GetComponent<UILabel>().fontSize = _oneTextSize;
					child.GetComponent<UILabel>().gradientTop = _colorTop;
					child.GetComponent<UILabel>().gradientBottom = _colorBottom;
					child.GetComponent<UILabel>().depth = _depth;
					child.AddComponent<JumpMotionIcon>();
					child.GetComponent<JumpMotionIcon>()._jumpLoop = false;
					child.GetComponent<JumpMotionIcon>()._moveFlag = true;
					
					//作成した文字を記録したリストに入れる
					_TextObjectList.Add(child);
					
					//次の文字を出したの＋１しとく
					_CreateTextIndex++;
					
					//時間を初期化
					_time = 0;
				}
			}
		}
		else
		{

			// The ending starts once _CreateTextIndex reaches the text length, with _time counting
			// from the last spawn.
			if(_scaleAnimation){
				// 拡大したエフェクトが終わったら
				if(_time > 0.35f ){
					// 作った文字を全て削除
					foreach(GameObject obj in _TextObjectList){
						Destroy(obj);
					}
					// 自身を削除
					Destroy(this.gameObject);
				}
			}else{
				// 作った文字を全て透明にする
				foreach(GameObject obj in _TextObjectList){
					// Alpha falls linearly from 1 to 0 over one second, and the labels and this
					// object are destroyed once _time passes 1.
					obj.GetComponent<UILabel>().alpha = 1-_time;
				}
				
				//1秒たったら
				if(_time > 1)
				{
					// 作った文字を全て削除
					foreach(GameObject obj in _TextObjectList){
						Destroy(obj);
					}
					// 自身を削除
					Destroy(this.gameObject);
				}
			}
		}
	}
}
