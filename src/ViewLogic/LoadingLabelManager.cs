/*
 * Shows one randomly chosen child of a label container at a time. Init shows the background and a
 * random child, then hides every other active child and caches it. ChangeModalButton hides the
 * visible children, picks the next label at random from the hidden ones and leaves only that label
 * in the cache.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

using Extention;
using Api;

namespace ViewLogic
{
    public class LoadingLabelManager : SingletonMonoBehaviourFast<LoadingLabelManager>
    {
        [SerializeField]
        private GameObject _backGround;

        [SerializeField]
        private Transform _labelManager;

        [SerializeField]
        private List<Transform> _transFormCaches;

        public void Init()
        {


			                    //テストデータ初回のみランダムで
			                    int onLabelNum = UnityEngine.Random.Range (0, _labelManager.childCount);
			                    _backGround.SetActive (true);
			                    _labelManager.GetChild (onLabelNum).gameObject.SetActive (true);

			                    // Active children other than the chosen one are added to the cache
			                    // and hidden, so the cache ends up holding the labels that Init
			                    // hid.
			                    for (int i = 0; i < _labelManager.childCount; i++) {
			                                        if (i != onLabelNum && _labelManager.GetChild (i).gameObject.activeSelf) {
			                                                            _transFormCaches.Add (_labelManager.GetChild (i));
			                                                            _labelManager.GetChild (i).gameObject.SetActive (false);
			                                        }
			                    }
        }

        public void ChangeModalButton()
        {
			                    //キャッシュデータリセット
			                    _transFormCaches.Clear ();
					                    //可視状態とキャッシュを更新
			                    for (int i = 0; i < _labelManager.childCount; i++) {
			                                        if (_labelManager.GetChild (i).gameObject.activeSelf) {
			                                                            _labelManager.GetChild (i).gameObject.SetActive (false);
			                                        } else {
			                                                            _transFormCaches.Add (_labelManager.GetChild (i));
			                                        }
			                    }
			
			                    //現在のキャッシュを参照して可視状態を反映させる
			                    int cacheTransformNum = UnityEngine.Random.Range (0, _transFormCaches.Count);
			                    // With 4 children and child 1 visible, the loop hides child 1 and
			                    // caches 0, 2 and 3, so one of those is chosen. When every child
			                    // was visible, the cache is empty, Random.Range(0, 0) returns 0
			                    // and child 0 is used.
			                    Transform nextLabel = _transFormCaches.Count != 0 ? _transFormCaches [cacheTransformNum] : _labelManager.GetChild (cacheTransformNum);
			                    nextLabel.gameObject.SetActive (true);
			
			                    //キャッシュデータのリセットとキャッシュデータの更新
			                    _transFormCaches.Clear ();
			                    _transFormCaches.Add (nextLabel);
        }

        //渡す側の方がオブジェクトとして強まるので
        private List<Transform> GetTransformCache()
        {
            // Collects every child of the label container in index order, whether or not it is
            // active.
            List<Transform> transformCache = new List<Transform>();
            for (int i = 0; i < _labelManager.childCount; i++)
            {
                transformCache.Add(_labelManager.GetChild(i));
            }

            return transformCache;
        }
    }    
}
