/*
 * Moves the sprite back and forth horizontally around its starting x at speed units per second,
 * turning 2 units either side of the start.
 */
using UnityEngine;

/// <summary>
/// チュートリアル矢印を左右に往復させる.
/// </summary>
public class SpriteHUDTutorialArrowLoop : MonoBehaviour
{
    public float speed = 10f;

    private UISprite _sprite;

    // 値を加算してい流かどうか
    private bool _addValue = false;

    // 自分の位置
    private Vector3 _lp;

    // キャッシュ
    private Vector3 _cacheLp;

    void Start()
    {
        _sprite = this.gameObject.GetComponent<UISprite>();
        _sprite.color = Color.white;
        _lp = transform.localPosition;
        // This fixed copy of the start position is the reference for both turning points.
        _cacheLp = transform.localPosition;
    }

    void Update()
    {
        if (_sprite != null)
        {
            // Despite its name, true here means x is decreasing.
            if (_addValue)
            {
                var sp = _sprite.transform.localPosition;
                _sprite.transform.localPosition = new Vector3(sp.x - Time.deltaTime * speed, sp.y, sp.z);

                // The check uses the position from before this frame's step, so the sprite can
                // overshoot; at speed 10 and 0.1 s per frame, it can go up to 1 unit past the
                // limit.
                if (sp.x <= _cacheLp.x - 2f)
                {
                    _addValue = false;
                }
            }
            // 加算しでしま
            else
            {
                var sp = _sprite.transform.localPosition;
                _sprite.transform.localPosition = new Vector3(sp.x + Time.deltaTime * speed, sp.y, sp.z);

                if (sp.x >= _cacheLp.x + 2f)
                {
                    _addValue = true;
                }
            }

        }

    }
}
