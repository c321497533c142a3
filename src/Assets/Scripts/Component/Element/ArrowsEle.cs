/*
 * Lays out two curved trails of arrow sprites in a child container. Each trail samples a
 * three-point curve from BezierHelper at evenly spaced parameters and turns each arrow to follow
 * the curve's slope.
 */
using Assets.Scripts.Util;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Component.Element
{
    public class ArrowsEle : MonoBehaviour
    {
        private GameObject containerGo;

        protected void Start()
        {

        }

        public void Initialize()
        {
            containerGo = gameObject.AddGo("ArrowContainer");
            List<Vector2> Vector2s = new List<Vector2>();
            Vector2s.Add(new Vector2(135, 20));
            Vector2s.Add(new Vector2(190, 55));
            Vector2s.Add(new Vector2(155, 130));
            List<Vector2> curList = Vector2s;
            int Count = 5;
            // i runs up to and including Count, so Count 5 places six arrows at t = 0, 0.2, …, 1.
            // The slope is treated as radians: π/2 is subtracted and the result is converted to
            // degrees for the z rotation, so a slope of π/2 gives 0°.
            for (int i = 0; i <= Count; i++)
            {
                UI2DSprite item = containerGo.AddUISprite("Item", "choose_bg", "arrows", 10, new Vector2(0, 0));
                item.gameObject.transform.localPosition = BezierHelper.Bezier(curList, (float)i / (float)Count);
                item.gameObject.transform.localEulerAngles = new Vector3(0, 0, (BezierHelper.BezierSlope(curList, (float)i / (float)Count) - Mathf.PI / 2) * 180 / Mathf.PI);
            }

            Vector2s = new List<Vector2>();
            Vector2s.Add(new Vector2(-35, 220));
            Vector2s.Add(new Vector2(-140, 200));
            Vector2s.Add(new Vector2(-160, 290));
            List<Vector2> curList1 = Vector2s;
            int Count1 = 6;
            // The second trail has Count1 6, which gives seven arrows spaced 1/6 apart in t.
            for (int i = 0; i <= Count1; i++)
            {
                UI2DSprite item = containerGo.AddUISprite("Item", "choose_bg", "arrows", 10, new Vector2(0, 0));
                item.gameObject.transform.localPosition = BezierHelper.Bezier(curList1, (float)i / (float)Count1);
                item.gameObject.transform.localEulerAngles = new Vector3(0, 0, (BezierHelper.BezierSlope(curList1, (float)i / (float)Count1) - Mathf.PI / 2) * 180 / Mathf.PI);
            }
        }
    }
}
