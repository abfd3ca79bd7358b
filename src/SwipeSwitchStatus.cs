/*
 * Arranges three status panels in a centre, top and bottom slot and moves them on swipe gestures.
 * Init runs from Start and puts selection in the centre, synthesis at the top and equipment at the
 * bottom, with synthesis and equipment greyed and their colliders off. On an upward swipe,
 * SwipeSelection and SwipeSynthesis move this object to the top slot. They bring synthesis or
 * selection, respectively, to the centre and swap which panel is greyed and which is clickable.
 */
using UnityEngine;

/// <summary>
/// Unity adds a SwipeGesture to the same GameObject when this component is added in the editor, so
/// the swipe handlers have a gesture source.
/// </summary>
[RequireComponent(typeof(SwipeGesture))]
public class SwipeSwitchStatus : MonoBehaviour {

    [SerializeField]
    GameObject _synthesis;
    [SerializeField]
    GameObject _selection;
    [SerializeField]
    GameObject _equipment;
    //自分が上にあるときのY
    public float TopY = 60F;
    //自分が下にあるときのY
    public float UnderY  = -60F;
    //自分が中央にあるときのx
    public float CenterX = -65F;

    // Use this for initialization
    void Start() {
        // Init reads all three serialized panels, so they must be assigned in the inspector before
        // play or the first transform access throws.
        Init();
    }

    /// <summary>
    /// With the default values, an upward swipe puts this object at (0, 60) and the synthesis panel
    /// at (-65, 0).
    /// </summary>
    void SwipeSelection(SwipeGesture swipegesture)
    {

		if(swipegesture.Direction == FingerGestures.SwipeDirection.Up)
		{
			Debug.Log("選択イベントのキャッチしてみるフィンアップ" + this.gameObject.name);

            //自分を上にやる
			this.transform.localPosition = new Vector3(0, TopY, 0);

            //進化画面持ってきて
			_synthesis.transform.localPosition = new Vector3(CenterX, 0, 0);
            // The panel moved away is greyed and loses its collider so it stops taking clicks,
            // while the panel brought in is whitened and clickable again.
            this.gameObject.GetComponent<UISprite>().color = Color.gray;
            this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            _synthesis.GetComponent<UISprite>().color = Color.white;
            _synthesis.GetComponent<BoxCollider2D>().enabled = true;

			}else if(swipegesture.Direction == FingerGestures.SwipeDirection.Down)
		{
			
		}

    }

    /// <summary>
    /// This mirrors SwipeSelection with the selection panel: an upward swipe sends this object to
    /// (0, TopY) and brings selection back to (CenterX, 0).
    /// </summary>
    void SwipeSynthesis(SwipeGesture swipegesture)
    {
        Debug.Log("合成イベントキャッチしてみる" +  this.gameObject.name);
		if(swipegesture.Direction == FingerGestures.SwipeDirection.Up)
		{
			Debug.Log("合成イベントキャッチしてみるフィンアップ");
			this.transform.localPosition = new Vector3(0, TopY, 0);
            
            _selection.transform.localPosition = new Vector3(CenterX, 0, 0);
            this.gameObject.GetComponent<UISprite>().color = Color.gray;
            this.gameObject.GetComponent<BoxCollider2D>().enabled = false;
            _selection.GetComponent<UISprite>().color = Color.white;
            _selection.GetComponent<BoxCollider2D>().enabled = true;
		}else if(swipegesture.Direction == FingerGestures.SwipeDirection.Down)
		{
		
		}
    }

    void SwipeEquipment(SwipeGesture swipegesture)
    {
		if(swipegesture.Direction == FingerGestures.SwipeDirection.Up)
		{
			
		}else if(swipegesture.Direction == FingerGestures.SwipeDirection.Down)
		{
		
		}
    }

    void SwitchStatusSwipe(SwipeGesture swipegesture)
    {
    }
	/// <summary>
	/// With the defaults, the layout is selection (-65, 0), synthesis (0, 60) and equipment (0,
	/// -60); selection's colour and collider are left unchanged, so it stays interactive.
	/// </summary>
	void Init()
	{
        _selection.transform.localPosition = new Vector3(CenterX, 0, 0);
		_synthesis.transform.localPosition = new Vector3(0, TopY, 0);
        _equipment.transform.localPosition = new Vector3(0, UnderY, 0);
		_synthesis.GetComponent<UISprite>().color = Color.gray;
        _equipment.GetComponent<UISprite>().color = Color.gray;
		_synthesis.GetComponent<BoxCollider2D>().enabled = false;
		_equipment.GetComponent<BoxCollider2D>().enabled = false;
	}
}
