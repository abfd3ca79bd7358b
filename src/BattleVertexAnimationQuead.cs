/*
 * Builds a 30 by 30 vertex grid mesh textured with a fixed resource image under a parent object,
 * then wobbles part of it whenever the parent moves. Init must run before the first Update, which
 * reads the parent's local position. On each detected move, Update stores the opposite of the
 * movement direction and for one second offsets weighted vertices along it with a cosine swing
 * whose amplitude shrinks with the time left.
 */
using UnityEngine;

public class BattleVertexAnimationQuead : MonoBehaviour {

    //画像用QUADオブジェクト
    private GameObject _controlQuad = null;

    //移動先と移動距離取得
    private Vector3 _lastPosition;
    private Vector3 _moveDirection;

    //揺れの角度設定変数
    private float _radian;
    /// <summary>
    /// _radian is a phase in degrees, wrapped at 360; _quakeTime is the wobble seconds left.
    /// </summary>
    private float _quakeTime;
    private Vector3[] _basePositon;
    /// <summary>
    /// Per-vertex wobble strength; vertices with weight 0 stay at their rest positions in
    /// _basePositon.
    /// </summary>
    private float[] _vertexWeight;

    private GameObject _parent;

    public void Init(GameObject parent)
    {
        _parent = parent;
        _lastPosition = parent.transform.localPosition;
        _moveDirection = Vector3.zero;
        _radian = 0;
        _quakeTime = 0;

        //各セグメント数
        int yNum = 30;
        int xNum = 30;
        //画像のサイズ
        float width = 10f;
        // Negative height lays rows downward from the origin.
        float height = -12f;

        //頂点配列を用意
        Vector3[] vertexArray = new Vector3[xNum * yNum];
        Vector2[] uvArray = new Vector2[xNum * yNum];
        //ポリゴンが作る三角形の数(ポリゴン数)* 三角形を構成する頂点の数(３角形)
        int triNum = (xNum - 1) * 6;
        triNum *= (yNum - 1);
        int[] triangles = new int[triNum];

        //ｘｙ両方０地点前提の初期化
        vertexArray[0] = new Vector3(width / xNum, 0, 0);
        vertexArray[1] = new Vector3(0, height / yNum, 0);
        vertexArray[2] = new Vector3(0, 0, 0);
        vertexArray[3] = new Vector3(width / xNum, height / yNum, 0);

        //三角形を構成する頂点の指定
        //固定なので、いつでもほぼ同じ
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;

        triangles[3] = 0;
        triangles[4] = 3;
        triangles[5] = 1;

        //UV座標 横用 X座標を分割して切ってから、Y座標も切らないとおかしな事に
        //もしくはY座標で切ってから、X座標で切ればいいはず。
        uvArray[0] = new Vector2(1.0f / (xNum - 1), 1);
        uvArray[1] = new Vector2(0, 1.0f - 1.0f / (yNum - 1));
        uvArray[2] = new Vector2(0, 1);
        uvArray[3] = new Vector2(1.0f / (xNum - 1), 1.0f - 1.0f / (yNum - 1));
        int start = 2;
        int start3 = 4;
        while (start < xNum)
        {
            //x座標はずらしながら計算する
            vertexArray[start3] = new Vector3(width / xNum * start, 0, 0);
            vertexArray[start3 + 1] = new Vector3(width / xNum * start, height / yNum, 0);

            uvArray[start3] = new Vector2(1.0f / (xNum - 1) * start, 1);
            uvArray[start3 + 1] = new Vector2(1.0f / (xNum - 1) * start, 1.0f - 1.0f / (yNum - 1));

            start++;
            start3 += 2;
        }

        // Top strip: even indices are the top row and odd ones the second; the first quad reaches
        // back to 0, where column 1's top vertex sits.
        int slide = 4;
        for (int i = 6; i < (xNum - 1) * 6; i += 6)
        {
            triangles[i] = slide;
            triangles[i + 1] = slide - 1;
            if (i == 6)
            {
                triangles[i + 2] = 0;
            }
            else
            {
                triangles[i + 2] = slide - 2;
            }
            triangles[i + 3] = slide;
            triangles[i + 4] = slide + 1;
            triangles[i + 5] = slide - 1;
            slide += 2;
        }

        //残りの隙間埋め
        for (int i = xNum * 2; i < xNum * yNum; i++)
        {
            vertexArray[i] = new Vector3(width / xNum * (i % xNum), height / yNum * (i / yNum), 0);
            if (i < (xNum * yNum) - xNum)
            {
                uvArray[i] = new Vector2(1.0f / (xNum - 1) * (i % xNum), 1.0f - 1.0f / (yNum - 1) * (i / yNum));
            }
            else
            {
                uvArray[i] = new Vector2(1.0f / (xNum - 1) * (i % xNum), 0);
            }

        }
        //三角形を構成する頂点の指定
        //Quad毎に24
        if ((xNum - 1) * 6 < triNum)
        {
            // Joins the odd second-row indices to row 2: the first quad becomes triangles 3, 60, 1
            // and 3, 61, 60.
            slide = xNum * 2;
            int slide2 = 3;
            //もっと上
            for (int i = (xNum - 1) * 6; i < ((xNum - 1) * 6) * (2); i += 6)
            {
                triangles[i] = slide2;
                triangles[i + 1] = slide;
                triangles[i + 2] = slide2 - 2;
                triangles[i + 3] = slide2;
                triangles[i + 4] = slide + 1;
                triangles[i + 5] = slide;
                slide2 += 2;
                slide++;
            }
            slide = xNum * 3;
            int n = 2;
            //左側から
            while ((xNum - 1) * 6 * (n) < triNum)
            {
                for (int i = (xNum - 1) * 6 * n; i < ((xNum - 1) * 6) * (n + 1); i += 6)
                {
                    triangles[i] = slide2;
                    triangles[i + 1] = slide;
                    triangles[i + 2] = slide2 - 1;
                    triangles[i + 3] = slide2;
                    triangles[i + 4] = slide + 1;
                    triangles[i + 5] = slide;
                    slide2 += 1;
                    slide += 1;
                }
                n += 1;
                slide2 = xNum * n + 1;
                slide = xNum * (n + 1);

            }
        }

        _basePositon = vertexArray;
        _vertexWeight = new float[xNum * yNum];
        for (int i = 0; i < xNum * yNum; i++)
        {
            _vertexWeight[i] = 0.0f;
        }
        // In the row-major layout index 348 is row 11, column 18 and 374 is row 12, column 14;
        // adding or subtracting xNum steps one row.
        _vertexWeight[348] = 0.5f;
        //unityと逆方向が正方向
        _vertexWeight[348 - xNum] = 0.3f;
        _vertexWeight[348 + xNum] = 0.3f;

        _vertexWeight[349] = 0.3f;
        _vertexWeight[347] = 0.3f;
        _vertexWeight[349 + xNum] = 0.3f;
        _vertexWeight[347 - xNum] = 0.3f;

        _vertexWeight[374] = 0.5f;
        //unityと逆方向が正方向
        _vertexWeight[374 - xNum] = 0.3f;
        _vertexWeight[374 + xNum] = 0.3f;

        _vertexWeight[375] = 0.3f;
        _vertexWeight[373] = 0.3f;
        _vertexWeight[375 + xNum] = 0.3f;
        _vertexWeight[373 - xNum] = 0.3f;

        _vertexWeight[345] = 0.3f;
        _vertexWeight[346] = 0.3f;


        _controlQuad = new GameObject("vertexquad");
        Mesh mesh = _controlQuad.AddComponent<MeshFilter>().mesh;
        MeshRenderer mr = _controlQuad.AddComponent<MeshRenderer>();
        // Each Init call creates a new material.
        mr.material = new Material(Shader.Find("Unlit/Transparent"));
        mr.material.mainTexture = Resources.Load("Texture/HeroineDetail") as Texture;


        mesh.Clear();
        mesh.vertices = vertexArray;
        mesh.uv = uvArray;
        mesh.triangles = triangles;

        //初期位置は自分自身の下に置いておく
        _controlQuad.transform.parent = parent.transform;
        _controlQuad.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // _parent stays the object passed in, so Update watches that object's local position.
        _parent = parent;
    }

    // Update is called once per frame
    void Update () {

        // Any local-position change restarts the wobble: direction is last minus current,
        // normalized, with phase 0 and one second to run.
        if (_lastPosition.x != _parent.transform.localPosition.x ||
            _lastPosition.y != _parent.transform.localPosition.y ||
            _lastPosition.z != _parent.transform.localPosition.z)
        {
            Debug.Log("move!!");
            _moveDirection = _lastPosition - _parent.transform.localPosition;
            _lastPosition = _parent.transform.localPosition;
            _moveDirection.Normalize();
            Debug.Log( "x = " + _moveDirection.x);
            Debug.Log("y = " + _moveDirection.y);
            _radian = 0;
            _quakeTime = 1.0f;
        }

        //揺らす(移動して０になるまで)
        if (_controlQuad != null && _quakeTime > 0)
        {
            _quakeTime -= Time.deltaTime;

            // 1260 degrees per second, or 3.5 swings per second.
            _radian += (Time.deltaTime * 360.0f * 3.5f);
            if (_radian > 360)
            {
                _radian = 0;
            }
            Vector3 radVec = _moveDirection * (float)System.Math.Cos(Mathf.PI * _radian / 180);

            Vector3[] vertexs = _controlQuad.GetComponent<MeshFilter>().mesh.vertices;
            Debug.Log(vertexs[0].x);
            Debug.Log(vertexs[0].y);
            for (int i = 0; i < vertexs.Length; i++)
            {
                // The offset fades linearly with the time left: weight 0.5, 0.5 s left and cosine
                // 1 shift a vertex by 0.25 units; once time runs out the vertices return to rest.
                vertexs[i] = _basePositon[i] + (radVec * _vertexWeight[i]) * _quakeTime;
                if (_quakeTime <= 0)
                {
                    vertexs[i] = _basePositon[i] ;
                }
            }
            _controlQuad.GetComponent<MeshFilter>().mesh.vertices = vertexs;
            // Bounds follow the moved vertices so culling uses the displaced shape.
            _controlQuad.GetComponent<MeshFilter>().mesh.RecalculateBounds();
        }
    }
}
