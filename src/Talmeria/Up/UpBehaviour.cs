/*
 * Caches the GameObject, Transform and Animation lookups of a MonoBehaviour behind properties that
 * hide the inherited members of the same names, so a lookup runs once and later reads return the
 * stored reference. The hiding only applies when the object is used through an UpBehaviour-typed
 * reference; through a MonoBehaviour or Component reference the base members are used.
 */
using UnityEngine;

namespace Talmeria.Up {
    /// <summary>
    ///   MonoBehaviour 클래스 캐쉭 처리 클래스
    /// </summary>
    public class UpBehaviour : MonoBehaviour
    {
        #region method

        #endregion

        #region getter & setter

        //	GameObject ///////////////////////////////////////////////////////
        
        GameObject cachedGameObject_;
        /// <summary>
        /// 게임 오브젝트 캐쉭 처리
        /// </summary>
        new public GameObject gameObject
        {
            get {
                // The lookup runs on the first read and again whenever the cached reference
                // compares equal to null under Unity's overloaded ==.
                if (null == cachedGameObject_) {
                    cachedGameObject_ = base.gameObject;
                }
                return cachedGameObject_;
            }
        }

        //	Transform ////////////////////////////////////////////////////////

        Transform cachedTransform_;   
        /// <summary>
        /// 트랜스폼 캐쉭 처리
        /// </summary>
        new public Transform transform
        {
            get
            {
                if (null == cachedTransform_) {
                    cachedTransform_ = base.transform;
                }
                return cachedTransform_;
            }
        }
                   
        //	Animation ////////////////////////////////////////////////////////

        Animation cachedAnimation_;
        /// <summary>
        /// 에니메이션 캐쉭 처리
        /// </summary>
        new public Animation animation
        {
            get
            {
                if (null == cachedAnimation_) {
                    // With no Animation component attached GetComponent returns null, so the
                    // search repeats on every read.
                    cachedAnimation_ = GetComponent<Animation>();
                }
                return cachedAnimation_;
            }
        }

        #endregion
    }
}           // end of namespace
