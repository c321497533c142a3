/*
 * Supplies fixed display positions for roles; the static constructor fills them once, before first
 * use.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Data
{
    /// <summary>
    /// 成员和角色配置
    /// </summary>
    public class RoleBatteryConfig
    {
        /// <summary>
        /// 成员显示位置
        /// </summary>
        public static Dictionary<RoleType, Vector2> RolePosition;

        static RoleBatteryConfig()
        {
            RolePosition = new Dictionary<RoleType, Vector2>();
            // Only Roundy has an entry, so indexing with any other RoleType throws
            // KeyNotFoundException.
            RolePosition.Add(RoleType.Roundy, new Vector2(-135f, -270f));
        }
    }
}
