/*
 * Shows the cannon as a back sprite and a front sprite at the same offset, placed at (0, -300) in
 * its parent. Intial creates both sprites and has to run before SetBattery, which swaps their
 * images by battery type.
 */
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    /// <summary>
    /// 大炮
    /// </summary>
    public class BatteryPlayEle : MonoBehaviour
    {
        private UI2DSprite batteryBack;

        private UI2DSprite batteryFront;

        protected void Start()
        {

        }

        /// <summary>
        /// 初始化
        /// </summary>
        public void Intial()
        {
            gameObject.transform.localPosition = new Vector3(0, -300);
            batteryBack = gameObject.AddUISprite("batteryBack", "BatteryAndRole", "bow_bt1_1", 10, new Vector2(2, 0));
            batteryFront = gameObject.AddUISprite("batteryFront", "BatteryAndRole", "bow_bt1_2", 30, new Vector2(2, 0));
        }

        /// <summary>
        /// 设置大炮
        /// </summary>
        /// <param name="batteryType"></param>
        public void SetBattery(BatteryType batteryType)
        {
            // Image names are built from the enum name, so a BatteryType member named X loads
            // bow_X_1 for the back and bow_X_2 for the front. The enum names must therefore match
            // sprite names in the BatteryAndRole group.
            batteryBack.sprite2D = Res.SpriteGet("BatteryAndRole", "bow_" + batteryType.ToString() + "_1", false);
            batteryFront.sprite2D = Res.SpriteGet("BatteryAndRole", "bow_" + batteryType.ToString() + "_2", false);
            // Both offsets are set back to (2, 0), the same offset Intial used.
            batteryBack.gameObject.transform.localPosition = new Vector3(2, 0, 0);
            batteryFront.gameObject.transform.localPosition = new Vector3(2, 0, 0);
        }

        protected void Update()
        {

        }
    }
}
