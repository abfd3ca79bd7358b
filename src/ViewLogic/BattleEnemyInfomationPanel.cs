/*
 * Fills an enemy info panel from a MonsterList entry. It sets the name and type labels and shows
 * one attribute icon. It then scans the style battle table for the monster's type to mark the
 * style with the highest unit_attack_param as strong and the lowest as weak. The marking moves the
 * arrow objects under the matching style icons and places those icons on the panel.
 */
using UnityEngine;

namespace viewLogic
{
	public class BattleEnemyInfomationPanel : MonoBehaviour
	{
		// Iconの位置
		const int posx = 8;
		const int posy = 14;

		//　名前
		[SerializeField]
		private GameObject _nameText;
		//　タイプ
		[SerializeField]
		private GameObject _typeText;
		//　属性
		[SerializeField]
		private GameObject _attributeFire;
		[SerializeField]
		private GameObject _attributeWater;
		[SerializeField]
		private GameObject _attributeWind;
		//　タイプアイコン
		[SerializeField]
		private GameObject _sword;
		[SerializeField]
		private GameObject _archer;
		[SerializeField]
		private GameObject _magic;
		//　強いタイプ
		[SerializeField]
		private GameObject _strengthArrow;
		//　弱いタイプ
		[SerializeField]
		private GameObject _weakArrow;

		public void Init(Api.QuestDungeonEntity.MonsterList monster)
		{
			_nameText.GetComponent<UILabel>().text =  monster.name ;
			_typeText.GetComponent<UILabel>().text = monster.monster_type_name;

			// 属性情報の初期化
			_attributeFire.SetActive(false);
			_attributeWater.SetActive(false);
			_attributeWind.SetActive(false);

			// 弱い、強いタイプ情報の初期化
			_sword.SetActive(false);
			_archer.SetActive(false);
			_magic.SetActive(false);

			
			// -------------------------------------------------
			// 属性の表示
			// -------------------------------------------------
			switch(int.Parse(monster.attribute_id))
			{
			// 属性＝無属性
			case 1:
				// Attribute 1 and any id outside 2 to 4 leave all three attribute icons hidden;
				// attribute_id must parse as an integer.
				break;
			// 属性＝炎
			case 2:
				_attributeFire.SetActive(true);
				break;
			// 属性＝水
			case 3:
				_attributeWater.SetActive(true);
				break;
			// 属性＝風
			case 4:
				_attributeWind.SetActive(true);
				break;
			}


	
			// -------------------------------------------------
			// 強いタイプ、弱いタイプの計算
			// -------------------------------------------------
			int strongType = 0;
			// strongType and weakType stay 0 when no row matches the monster's type, which sends
			// both switches to default and hides both arrows.
			float maxStrongType = 0;
			int weakType = 0;
			float lowWeakType = 100;
			
			for(int i = 0 ; i < Api.QuestDungeonApplication._localData.mst_style_battle_list.Count ; i++){
				// モンスターのタイプに対して
				if(monster.monster_type_id == Api.QuestDungeonApplication._localData.mst_style_battle_list[i].monster_type_id){
					//　ユーザーのタイプに攻撃可能な倍率が最も高いもの
					if( float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].unit_attack_param) >= maxStrongType ){
						maxStrongType = float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].unit_attack_param);
						strongType = int.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].style_type_id);
					}
					//　ユーザーのタイプに攻撃可能な倍率が最も低いもの
					if( float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].unit_attack_param) <= lowWeakType ){
						lowWeakType = float.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].unit_attack_param);
						weakType = int.Parse(Api.QuestDungeonApplication._localData.mst_style_battle_list[i].style_type_id);
					}
				}
				
				
			}

			// 強いタイプ
			switch(strongType)
			{
			// Style ids other than 1 to 3, including 0, hide the strong arrow.
			default:
				_strengthArrow.SetActive(false);
				break;
			// 戦士
			case 1:
				// The arrow is reparented under the icon so it moves with it, then placed at (10,
				// 5) on the icon.
				_strengthArrow.transform.parent = _sword.transform;
				_strengthArrow.transform.localScale = new Vector3(1,1,1);
				_strengthArrow.transform.localPosition = new Vector3(10,5,0);
				
				_sword.SetActive(true);
				_sword.transform.localPosition = new Vector3(posx,posy,0);
				
				break;
			// 射手
			case 2:
				_strengthArrow.transform.parent = _archer.transform;
				_strengthArrow.transform.localScale = new Vector3(1,1,1);
				_strengthArrow.transform.localPosition = new Vector3(10,5,0);
				
				_archer.SetActive(true);
				_archer.transform.localPosition = new Vector3(posx,posy,0);
				
				break;
			// 魔法
			case 3:
				_strengthArrow.transform.parent = _magic.transform;
				_strengthArrow.transform.localScale = new Vector3(1,1,1);
				_strengthArrow.transform.localPosition = new Vector3(10,5,0);
				
				_magic.SetActive(true);
				_magic.transform.localPosition = new Vector3(posx,posy,0);
				
				break;
			}
			
			
			// 弱いタイプ
			switch(weakType)
			{
			// The weak switch runs after the strong one. If both pick the same style, that icon
			// ends up at x 35 carrying both arrows.
			default:
				_weakArrow.SetActive(false);
				break;
			// 戦士
			case 1:
				_weakArrow.transform.parent = _sword.transform;
				_weakArrow.transform.localScale = new Vector3(1,1,1);
				_weakArrow.transform.localPosition = new Vector3(10,-5,0);
				
				_sword.SetActive(true);
				// The weak arrow sits at (10, -5), below the strong arrow's position on the same
				// kind of icon.
				_sword.transform.localPosition = new Vector3(35,posy,0);
				break;
			// 射手
			case 2:
				_weakArrow.transform.parent = _archer.transform;
				_weakArrow.transform.localScale = new Vector3(1,1,1);
				_weakArrow.transform.localPosition = new Vector3(10,-5,0);
				
				_archer.SetActive(true);
				_archer.transform.localPosition = new Vector3(35,posy,0);
				break;
			// 魔法
			case 3:
				_weakArrow.transform.parent = _magic.transform;
				_weakArrow.transform.localScale = new Vector3(1,1,1);
				_weakArrow.transform.localPosition = new Vector3(10,-5,0);
				
				_magic.SetActive(true);
				_magic.transform.localPosition = new Vector3(35,posy,0);
				break;
			}


		}



		void Update()
		{

		}

	}
}
