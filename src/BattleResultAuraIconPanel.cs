/*System*/
using UnityEngine;
using System;

public class BattleResultAuraIconPanel : MonoBehaviour 
{
	[SerializeField]
	private GameObject _numText;
	// Use this for initialization
	public void Init (string imageid,string numtext = "") {
		Texture2D texture2D = null;
		
		// The texture is looked up only for a non-empty imageid. Otherwise texture2D stays null
		// and the check further down leaves the current UITexture unchanged.
		if(imageid != string.Empty)
		{
			texture2D = Helper.ContentsHandler.UnitTextueMaterial(imageid, ((int)Helper.ContentsHandler.CONTENTS_TYPE.MATERIAL_IMAGE_FILENAME).ToString(), Api.QuestDungeonEndApplication._localData.contents_list, 40, 40, (int)ImageModelType.UnitButton, String.Empty);
		}
		int num;
		// Child 0 must carry a UILabel. The count shows only when numtext parses to an integer
		// above 1: "3" gives "x3", while "1", "" or "abc" clear the label.
		if(int.TryParse(numtext, out num) && num>1){
			transform.GetChild(0).GetComponent<UILabel>().text = "x"+numtext;
		}else{
			transform.GetChild(0).GetComponent<UILabel>().text = string.Empty;
		}
		if(texture2D != null) 
		{
			gameObject.GetComponent<UITexture>().mainTexture = texture2D;
		}
	}
}
