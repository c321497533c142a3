/*
 * A rolling number label that moves curNumber toward tarNumber in shrinking steps, waiting
 * DelaySet seconds between steps. Callers set tarNumber to animate, or call SetNumber to jump with
 * no animation. Initialize creates the label and must come first.
 */
using UnityEngine;
using Assets.Scripts.Util;
namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 数值滚动行为
    /// </summary>
    public class NumberEle : MonoBehaviour
    {
        #region Field

        /// <summary>
        /// 数字延迟，默认延迟
        /// </summary>
        public float DelaySet;
        /// <summary>
        /// 数字延迟，实时间时间
        /// </summary>
        public float Delay;
        /// <summary>
        /// 数值类
        /// </summary>
        public UILabel numberLabel;
        /// <summary>
        /// 当前数值
        /// </summary>
        public int curNumber;
        /// <summary>
        /// 目标数值
        /// </summary>
        public int tarNumber;

        #endregion

        // Use this for initialization
        void Start()
        {


        }
        #region Pubilc Method

        
        /// <summary>
        /// 初始化
        /// </summary>
        public void Initialize()
        {
            numberLabel = gameObject.AddTTLabel("numberLabel", Res.Arial, 20);
            numberLabel.text = "0";
            numberLabel.color = Color.white;
            numberLabel.fontStyle = FontStyle.Bold;
            numberLabel.effectStyle = UILabel.Effect.Shadow;
            numberLabel.transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        /// <summary>
        /// 重置数值——数值瞬间变化
        /// </summary>
        /// <param name="number"></param>
        public void SetNumber(int number)
        {
            // Setting both values equal stops Update from animating.
            curNumber = number;
            tarNumber = number;
            numberLabel.text = tarNumber.ToString();
        }
        #endregion

        // Update is called once per frame
        void Update()
        {
            // Nothing happens once the target is reached, and Delay is only counted down while a
            // change is pending.
            if (curNumber == tarNumber)
            {
                return;
            }
            if (Delay > 0)
            {
                Delay -= Time.deltaTime;
                return;
            }
            else
            {
                // Each step covers a fifth of the gap using integer division, or 1 once the gap is
                // below 5, so the count always reaches tarNumber exactly. From 0 to 100 the values
                // go 20, 36, 48, 58, 66, and so on, and the count finishes with single steps from
                // 96 to 100.
                if (curNumber < tarNumber)
                {
                    if ((tarNumber - curNumber) / 5f < 1f)
                    {
                        curNumber += 1;
                    }
                    else
                    {
                        curNumber += (tarNumber - curNumber) / 5;
                    }
                }
                else if (curNumber > tarNumber)
                {
                    // The same rule applied when counting down.
                    if ((curNumber - tarNumber) / 5f < 1f)
                    {
                        curNumber -= 1;
                    }
                    else
                    {
                        curNumber -= (curNumber - tarNumber) / 5;
                    }
                }
                numberLabel.text = curNumber.ToString();
                // With DelaySet at 0, the number steps every frame.
                Delay = DelaySet;
            }
        }
    }
}
