using UnityEngine;

/// <summary>
/// Builds a fan-shaped mesh: itemNum points on a circle plus one centre vertex, one triangle per
/// item joining two neighbours and the centre.
/// </summary>
public class CobwebChartManager : MonoBehaviour {
	// 頂点座標
	Vector3[] _vertices;
	// 索引
	int[] _indexes;
	// UV座標
	Vector2[] _uv;
	// 法線
	Vector3[] _normals;

	// 操作用メッシュ
	GameObject _controlMesh;

	//スキルゲージ版

	public void Init( int itemNum ,float size){
		//各要素数の設定
		//頂点数及び中心も含める
		_vertices = new Vector3[itemNum + 1];
		//インデックス数
		_indexes = new int[ itemNum * 3 ];
		//UV数
		_uv = new Vector2[ itemNum + 1];
		//法線データ
		_normals = new Vector3[itemNum + 1];
		
		//各項目の頂点の配置
		for ( int i = 0; i < itemNum; i++ ) {
			//円周上の位置を求める
			_vertices[i] = new Vector3( Mathf.Cos( ( 2 * Mathf.PI ) / itemNum * i ) * size , Mathf.Sin( ( 2 * Mathf.PI ) / itemNum* i ) * size , 0f );
			_normals[i] = new Vector3(0,0,0);
		}
		//中心の配置
		_vertices[itemNum] = new Vector3(0,0,0);
		_normals[itemNum] = new Vector3(0,0,0);

		
		// 各三角形のインデックス（時計回りで作る）
		//間隔は三角ヌ数の3倍の数
		int id = 0;
		//内側の辺を除く三角の数だけループ
		for ( int i = 0; i < itemNum; i++  ) {
			// Triangle i is (i, centre, i+1); the last one wraps to vertex 0, so 5 items give 15
			// indexes ending with (4, 5, 0).
			_indexes[id] = i;
			_indexes[id+1] = itemNum;
			//辺の頂点は別途追加してあるのでそこに向かう
			if(i+1 == itemNum){
				_indexes[id+2] = 0;
			}
			else{
				_indexes[id+2] = i + 1;
			}
			id += 3;
		}
		
		for ( int i = 0; i < (itemNum+1); i++ ) {
			_uv[i] = new Vector2(0,0);
		}

		
		// 操作用のメッシュを生成
		_controlMesh = new GameObject( "vertexquad" );
		
		// 子付け
		_controlMesh.transform.parent = this.gameObject.transform;
		
		// メッシュオブジェクトの初期化
		
		// メッシュの取得
		Mesh mesh = _controlMesh.AddComponent<MeshFilter>().mesh;
		
		// メッシュレンダラの取得
		MeshRenderer meshrenderer = _controlMesh.AddComponent<MeshRenderer>();
		
		// メッシュレンダラのマテリアル初期化
		meshrenderer.material = new Material( Shader.Find("Transparent/Diffuse") );
		// Green at half alpha; the transparent shader is what lets the chart behind show through.
		meshrenderer.material.color = new Color( 0.3f,1,0.3f,.5f );
		
		meshrenderer.material.mainTexture = null;

		// 既存メッシュクリア
		mesh.Clear();
		
		// メッシュ情報を追加
		mesh.vertices  = _vertices;
		mesh.triangles = _indexes;
		mesh.uv = _uv;
		mesh.normals = _normals;
	}

	public void SetItemValue( int itemIndex , float value) {
		// The angle divides by _vertices.Length - 1, leaving out the centre, so it matches Init's
		// spacing; itemIndex must be below itemNum or the centre is moved.
		_vertices[itemIndex] = new Vector3( Mathf.Cos( ( 2 * Mathf.PI ) / ( _vertices.Length - 1 ) * itemIndex ) * value, Mathf.Sin( ( 2 * Mathf.PI ) / ( _vertices.Length - 1 ) * itemIndex ) * value, 0f );
		// The vertex array is assigned back to the mesh because editing the array alone does not
		// update the mesh.
		_controlMesh.GetComponent<MeshFilter>().mesh.vertices  = _vertices;
	}

	void Update () {
	
	}
}
