/*
 * A loading spinner: a sprite under loadingGo that IsLoading shows or hides, and that Update turns
 * clockwise at one full turn per second while loading. Initialize creates loadingGo and must run
 * before IsLoading is set.
 */
using UnityEngine;
using Assets.Scripts.Util;
namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 标签旋转行为
    /// </summary>
    public class LoadingEle : MonoBehaviour
    {
        #region Private Field

        /// <summary>
        /// 是否处于更新中
        /// </summary>
        private bool _isLoading = false;
        /// <summary>
        /// 更新图片
        /// </summary>
        private GameObject loadingGo;
        #endregion

        #region Pubilc Property

        /// <summary>
        /// 是否处于更新中属性
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                if (_isLoading)
                {
                    loadingGo.SetActive(true);
                }
                else
                {
                    loadingGo.SetActive(false);
                }
            }
        }
        #endregion

        // Use this for initialization
        void Start()
        {
          
        }
        #region Pubilc Method

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="pos"></param>
        public void Initialize(Vector3 pos)
        {
            loadingGo = gameObject.AddGo("loadingGo");
            // pos is given to the sprite, while Update rotates its parent loadingGo about the
            // parent's own origin.
            loadingGo.AddUISprite("UISprite", Res.SpriteGet("TRoot", "loadingIcon"), 120, pos);
        }

        #endregion
        // Update is called once per frame
        void Update()
        {
            if (_isLoading)
            {
                // Minus 360 degrees per second on z, which is clockwise in Unity's 2D view. It is
                // scaled by frame time, so the speed doesn't depend on frame rate.
                loadingGo.transform.localEulerAngles += new Vector3(0, 0, -360 * Time.deltaTime);
            }

            
        }
    }
}
