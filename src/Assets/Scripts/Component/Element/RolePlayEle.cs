/*
 * Drives a Spine character's animations. Intial caches the SkeletonAnimation and its
 * AnimationState, SetRole loads skeleton data and places the character, and ChangeStyle switches
 * among six named animation states. CurrentState records the last state applied, so a repeated
 * request for the same state is ignored and the running animation is not restarted. Update maps
 * the keys Q, W, E, R, T and Y to those states and advances the cached AnimationState by the frame
 * time. Intial must run before Update or SetRole, since both dereference the fields it fills.
 */
using Assets.Scripts.Data;
using Assets.Scripts.Util;
using UnityEngine;
namespace Assets.Scripts.Component.Element
{
    public class RolePlayEle : MonoBehaviour
    {
        public SkeletonAnimation skeletonAnimation;
        Spine.AnimationState animationState;
        public RoundyState CurrentState = RoundyState.Idle;
        public float Delay;
        protected void Start()
        {

        }
        public void Intial()
        {
            skeletonAnimation = this.gameObject.GetComponent<SkeletonAnimation>();
            // The state object is cached so that Update can advance it each frame without looking
            // it up again.
            animationState = skeletonAnimation.state;
        }
        /// <summary>
        /// 设置角色的类型
        /// </summary>
        /// <param name="roleType"></param>
        public void SetRole(RoleType roleType)
        {
            switch (roleType)
            {
                case RoleType.Paopao:
                    // Both role types, and any unlisted value through default, load the same
                    // skeleton data.
                    skeletonAnimation.skeletonDataAsset = Res.SkeletonDataAssets["RoundyData"];
                    break;
                case RoleType.Longqi:
                default:
                    skeletonAnimation.skeletonDataAsset = Res.SkeletonDataAssets["RoundyData"];
                    break;
            }
            skeletonAnimation.AnimationName = "daiji";
            // Reset applies the newly assigned data asset and the animation name to the skeleton.
            skeletonAnimation.Reset();
            // The position comes from the per-role table and is then shifted 20 units to the
            // right; for example, a table entry of (100, 50, 0) ends at (120, 50, 0). The scale is
            // then halved on every axis.
            this.transform.localPosition = RoleBatteryConfig.RolePosition[roleType];
            this.transform.localPosition += new Vector3(20, 0, 0);
            this.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        public void ChangeStyle(RoundyState state)
        {
            switch (state)
            {
                case RoundyState.Idle:
                    // Each case returns before the final Reset when the state is unchanged, so a
                    // looping animation keeps playing instead of restarting from its first frame.
                    if (CurrentState == RoundyState.Idle)
                    {
                        return;
                    }
                    else
                    {
                        skeletonAnimation.timeScale = 1;
                        skeletonAnimation.loop = true;
                        skeletonAnimation.AnimationName = "daiji";
                        CurrentState = RoundyState.Idle;
                    }
                    break;
                case RoundyState.NervousThrow:
                    if (CurrentState == RoundyState.NervousThrow)
                    {
                        return;
                    }
                    else
                    {
                        // The two throw animations play once at 2.5 times normal speed, Idle and
                        // Nervous loop at normal speed, and Win and Fail play once at normal
                        // speed.
                        skeletonAnimation.timeScale = 2.5f;
                        skeletonAnimation.loop = false;
                        skeletonAnimation.AnimationName = "jingzhangpaoqiu";
                        CurrentState = RoundyState.NervousThrow;
                    }
                    break;
                case RoundyState.Nervous:
                    if (CurrentState == RoundyState.Nervous)
                    {
                        return;
                    }
                    else
                    {
                        skeletonAnimation.timeScale = 1;
                        skeletonAnimation.loop = true;
                        skeletonAnimation.AnimationName = "jinzhang";
                        CurrentState = RoundyState.Nervous;
                    }
                    break;
                case RoundyState.Throw:
                    if (CurrentState == RoundyState.Throw)
                    {
                        return;
                    }
                    else
                    {
                        skeletonAnimation.timeScale = 2.5f;
                        skeletonAnimation.loop = false;
                        skeletonAnimation.AnimationName = "paoqiu";
                        CurrentState = RoundyState.Throw;
                    }
                    break;
                case RoundyState.Win:
                    if (CurrentState == RoundyState.Win)
                    {
                        return;
                    }
                    else
                    {
                        skeletonAnimation.timeScale = 1;
                        skeletonAnimation.loop = false;
                        skeletonAnimation.AnimationName = "shengli";
                        CurrentState = RoundyState.Win;
                    }
                    break;
                case RoundyState.Fail:
                    if (CurrentState == RoundyState.Fail)
                    {
                        return;
                    }
                    else
                    {
                        skeletonAnimation.timeScale = 1;
                        skeletonAnimation.loop = false;
                        skeletonAnimation.AnimationName = "shibai";
                        CurrentState = RoundyState.Fail;
                    }
                    break;
                default:
                    break;
            }
            // Reset applies the timeScale, loop and AnimationName chosen above; an unlisted state
            // also reaches this line and rebuilds the current animation unchanged.
            skeletonAnimation.Reset();
        }
        protected void Update()
        {
            if (Input.GetKeyDown(KeyCode.Q))
            {
                ChangeStyle(RoundyState.Idle);
            }
            if (Input.GetKeyDown(KeyCode.W))
            {
                ChangeStyle(RoundyState.NervousThrow);
            }
            if (Input.GetKeyDown(KeyCode.E))
            {
                ChangeStyle(RoundyState.Nervous);
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                ChangeStyle(RoundyState.Throw);
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                ChangeStyle(RoundyState.Win);
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                ChangeStyle(RoundyState.Fail);
            }
            // Advances the cached AnimationState by this frame's elapsed time; this throws if
            // Intial has not run.
            animationState.Update(Time.deltaTime);
        }
    }
}
