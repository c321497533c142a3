/*
 * A red, white-outlined NEW label with a punch-scale shake effect, shown or hidden by IsNew.
 * Initialize builds the label and leaves it hidden. IsNew and SetLocalPosition both use the label
 * object, so they need Initialize first.
 */
using UnityEngine;
using Assets.Scripts.Util;
using Assets.Scripts.Component.Effect;
namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// New数据
    /// </summary>
    public class NewEle : MonoBehaviour
    {
        #region Private Field
        /// <summary>
        /// 是否为NEW
        /// </summary>
        private bool _isNew = false;
        /// <summary>
        /// newLabel对象
        /// </summary>
        private GameObject newGo;

        /// <summary>
        /// newLabel
        /// </summary>
        private UILabel newLabel;
        #endregion

        #region Pubilc Property
        /// <summary>
        /// 属性-是否为NEW
        /// </summary>
        public bool IsNew
        {
            get { return _isNew; }
            set
            {
                _isNew = value;
                if (_isNew)
                {
                    newGo.SetActive(true);
                }
                else
                {
                    newGo.SetActive(false);
                }
            }
        }

        #endregion
        // Use this for initialization
        void Start()
        {
          
        }

        #region Pubilc Method

        //初始化
        public void Initialize(Vector3 pos)
        {
            newLabel = gameObject.AddTTLabel("NewLabel", Res.Arial, 20, pos);
            // The text is looked up through Res.WordsGet under words_1 and NEW.
            newLabel.text = Res.WordsGet("words_1", "NEW", true);
            newLabel.color = Color.red;
            newLabel.fontStyle = FontStyle.Bold;
            newLabel.effectStyle = UILabel.Effect.Outline8;
            newLabel.effectColor = Color.white;
            newGo = newLabel.gameObject;
            // The shake component sits on the label object, so it is shown and hidden along with
            // the label.
            newGo.AddComponent<PunchScaleShakeEff>();
            // Starts hidden, and callers set IsNew to show it.
            IsNew = false;
        }

        public void SetLocalPosition(Vector3 pos)
        {
            // Moves only the label, not this object.
            newGo.transform.localPosition = pos;
        }
        #endregion
    }
}
