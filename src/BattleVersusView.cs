/*
 * Fills the pre-battle versus panel with names for both sides and deck portraits, the player's
 * from the first deck in local data and the opponent's from the enemy objects held by the battle
 * character manager.
 */
using UnityEngine;
using System.Collections.Generic;
using Api;

public class BattleVersusView : SingletonMonoBehaviourFast<BattleVersusView>
{
    [SerializeField]
    private GameObject _playerName;

    [SerializeField]
    private List<GameObject> _playerDeckList;

    [SerializeField]
    private GameObject _versusName;

    [SerializeField]
    private List<GameObject> _versusDeckList;

	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Init()
    {
        var contents_list = QuestDungeonApplication._localData.contents_list;
        var deck = QuestDungeonApplication._localData.deck_info[0].deck_detail;
        // All slots start hidden so only filled ones show.
        foreach (GameObject deckList in _playerDeckList)
        {
            deckList.SetActive(false);
        }
        foreach (GameObject deckList in _versusDeckList)
        {
            deckList.SetActive(false);
        }
        _playerName.GetComponent<UILabel>().text= QuestDungeonApplication._localData.user_info[0].user_name;
        int count = 1;
        UITexture texture = null;
        // Slot k receives the unit whose deck_detail_id parses to k, starting at 1; count advances
        // only on a match, so if an id is missing, that slot and every later slot stay hidden.
        foreach (GameObject deckList in _playerDeckList)
        {
            foreach (var unit in deck)
            {
                if (int.Parse(unit.deck_detail_id) == count)
                {
                    texture = deckList.GetComponent<UITexture>();
                    Helper.ContentDownloadEngine.Instance.TexureLoadSet(unit.unit_info[0].unit_id, 372, contents_list, texture.gameObject,unit.unit_info[0].image_id + "_deck.png");
                    deckList.SetActive(true);
                    count++;
                    break;

                }
            }
        }
        _versusName.GetComponent<UILabel>().text = QuestDungeonApplication._localData.versus_name;
        count = 0;
        // Opponent slots fill in enemy order from index 0, so _versusDeckList needs at least as
        // many entries as there are enemies.
        foreach (var unit in ViewLogic.BattleCharacterManager.Instance._enemyObjectList)
        {
            texture = _versusDeckList[count].GetComponent<UITexture>();
            Helper.ContentDownloadEngine.Instance.TexureLoadSet(unit._monsterInfo.file_id, 372, contents_list, texture.gameObject, unit._monsterInfo.file_id + "_deck.png");
            _versusDeckList[count].SetActive(true);
            count++;
        }
    }
}
