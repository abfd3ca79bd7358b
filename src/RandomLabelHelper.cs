/*
 * Scrolls comment labels from right to left across a panel. AddCommentAndStart spawns a label at a
 * random spot away from the existing ones. Update moves each label every frame and removes those
 * that have left the view. Both share the list of live labels, which _maxLabelCount caps.
 */
using UnityEngine;
using System.Collections.Generic;

public class RandomLabelHelper : SingletonMonoBehaviourFast<RandomLabelHelper>
{
	[SerializeField]
	private Transform _labelParent;
	[SerializeField]
	private Transform _scrollViewPanel;
	[SerializeField]
	private GameObject _textBase; 

	public int _maxLabelCount = 20;
	public List<GameObject> _labels = new List<GameObject>();

	private Vector2 _scrollSize;
	private readonly float _labelSpeed = 150;
	private readonly int _startRightPosition = 145;
	private readonly int _maxHeight = 240;
	private readonly int _minHeight = -240;

	void Start()
	{
		_scrollSize = _scrollViewPanel.GetComponent<UIPanel>().GetViewSize();
	}

	public void AddCommentAndStart(string comment)
	{
		// Once the cap is reached, the comment is dropped, not queued.
		if (_labels.Count >= _maxLabelCount)
		{
			return;
		}
		
		GameObject label = Instantiate(_textBase);
		label.transform.parent = _labelParent;
		// Up to 20 random spots are tried, and a spot within 15 units vertically of any existing
		// label is rejected; for example, y 100 against an existing 108 differs by 8. If the last
		// try is rejected, the label is destroyed.
		for (int i = 0; i < 20; i++)
		{
			label.transform.localPosition = new Vector3(_startRightPosition + Random.Range(-200,200), Random.Range(_minHeight, _maxHeight), 0);
			bool isAdjacent = false;
			for (int j = 0; j < _labels.Count; j++)
			{
				float heightDifference = Mathf.Abs(label.transform.localPosition.y - _labels[j].transform.localPosition.y);
				if (heightDifference < 15.0f)
				{
					isAdjacent = true;
				}
			}
			if (!isAdjacent)
			{
				break;
			}
			if (i >= 19)
			{
				Destroy(label);
				return;
			}
		}
		label.transform.localScale = new Vector3(1, 1, 1);
		label.name = "comment = " + comment;
		label.GetComponent<UILabel>().text = comment;
		_labels.Add(label);
	}

	void Update()
	{		
		for (var i = 0; i < _labels.Count; i++)
		{
			_labels[i].transform.localPosition += new Vector3(-_labelSpeed * Time.deltaTime, 0, 0);

			// A label goes once its x falls below minus (7.5 per character plus the view width);
			// for example, a 10-character label in a 500-wide view is removed at x below -575.
			if (_labels[i].transform.localPosition.x < -(_labels[i].GetComponent<UILabel>().text.Length *  7.5f + _scrollSize.x))
			{
				Destroy(_labels[i]);
				// The entry is nulled rather than removed, so the indexes stay valid during the
				// loop; the list is rebuilt without nulls below.
				_labels[i] = null;
			}
		}

		List<GameObject> newer = new List<GameObject>();

		foreach(GameObject n in _labels){
			if (n != null) {
				newer.Add(n);	
			}	
		}

		_labels = newer;
	}
}
