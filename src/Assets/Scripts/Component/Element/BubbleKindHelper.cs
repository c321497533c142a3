/*
 * Converts bubble kinds to short string codes and back, and sorts kinds into groups. Every GetCode
 * overload ends in the three-argument form. For the nine colour kinds, that form gives a lowercase
 * letter for the toxic variant, a "0"-prefixed uppercase letter for the roundy variant and a bare
 * uppercase letter otherwise. GetKind reads all three forms back to the same kind, so the toxic
 * and roundy flags do not survive a round trip. Kinds without a code come out as "#", and unknown
 * codes come back as BubbleKind.Null.
 */
using System.Collections.Generic;
namespace Assets.Scripts.Component.Element
{
    public static class BubbleKindHelper
    {

        static Dictionary<string, int> strInxDict;
        /// <summary>
        /// 获取所有的有毒类型
        /// </summary>
        /// <returns></returns>
        public static List<string> GetToxicCodes() {
            // Builds a new list on every call, so callers may change it freely. It holds the nine
            // lowercase codes that GetCode returns when isToxic is true, in the same kind order as
            // that switch.
            return new List<string>() {
                "y",
                "r",
                "b",
                "g",
                "d",
                "p",
                "o",
                "x",
                "z"
            };


        }
        /// <summary>
        /// Gives the plain code with neither flag set. For example, BubbleKind.Red gives "R".
        /// </summary>
        public static string GetCode(this BubbleKind kind)
        {
            return GetCode(kind, false,false);
        }
        /// <summary>
        /// Gives the toxic or plain code and never the roundy one. For example, Red with true gives
        /// "r".
        /// </summary>
        public static string GetCode(this BubbleKind kind, bool isToxic)
        {
            return GetCode(kind, isToxic, false);
        }
        /// <summary>根据泡泡类型获取编码. </summary>
        /// <param name="kind">泡泡类型枚举.</param>
        /// <returns>根据泡泡类型获取编码.</returns>
        public static string GetCode(this BubbleKind kind, bool isToxic, bool hasRoundy)
        {
            // isToxic is tested before hasRoundy, so it wins when both are set. For example, Blue
            // with true and true gives "b", not "0B".
            switch (kind)
            {
                case BubbleKind.Yellow:
                    if (isToxic) {
                        return "y";
                    }
                    if (hasRoundy) {
                        return "0Y";
                    }
                    return "Y";
                case BubbleKind.Red:
                    if (isToxic) {
                        return "r";
                    }
                    if (hasRoundy) {
                        return "0R";
                    }
                    return "R";
                case BubbleKind.Blue:
                    if (isToxic) {
                        return "b";
                    }
                    if (hasRoundy) {
                        return "0B";
                    }
                    return "B";
                case BubbleKind.Green:
                    if (isToxic) {
                        return "g";
                    }
                    if (hasRoundy) {
                        return "0G";
                    }
                    return "G";
                case BubbleKind.Dark:
                    if (isToxic) {
                        return "d";
                    }
                    if (hasRoundy) {
                        return "0D";
                    }
                    return "D";
                case BubbleKind.Purple:
                    if (isToxic) {
                        return "p";
                    }
                    if (hasRoundy) {
                        return "0P";
                    }
                    return "P";
                case BubbleKind.Orange:
                    if (isToxic) {
                        return "o";
                    }
                    if (hasRoundy) {
                        return "0O";
                    }
                    return "O";
                case BubbleKind.LightBlue:
                   if (isToxic) {
                        return "x";
                    }
                    if (hasRoundy) {
                        return "0X";
                    }
                    return "X";
                case BubbleKind.LightRed:
                   if (isToxic) {
                        return "z";
                    }
                    if (hasRoundy) {
                        return "0Z";
                    }
                    return "Z";
                // Air and Wood have no toxic form and ignore isToxic. They still take the "0"
                // prefix when hasRoundy is set.
                case BubbleKind.Air:
                    if (hasRoundy) {
                        return "0C";
                    }
                    return "C";
                case BubbleKind.Wood:
                    if (hasRoundy) {
                        return "0W";
                    }
                    return "W";
                // Money, Special and ElectricEffect ignore both flags and always get one fixed
                // letter.
                case BubbleKind.Money:
                    return "I";
                case BubbleKind.Special:
                    return "A";
                case BubbleKind.ElectricEffect:
                    return "E";
                // Any kind without a case, such as Bomb or Null, gets "#". GetKind maps "#" back
                // to BubbleKind.Null, not to the original kind.
                default:
                    return "#";
            }
        }
        /// <summary>根据编码返回泡泡类型. </summary>
        /// <param name="code">泡泡类型String编码.</param>
        /// <returns>根据编码返回泡泡类型.</returns>
        public static BubbleKind GetKind(string code)
        {

            // The match is exact and case-sensitive, and lowercase letters mean the toxic form.
            // "S" and "I" both give Money, but GetCode only ever produces "I".
            switch (code)
            {
                case "Y":
                case "0Y":
                case "y":
                    return BubbleKind.Yellow;
                case "R":
                case "0R":
                case "r":
                    return BubbleKind.Red;
                case "B":
                case "0B":
                case "b":
                    return BubbleKind.Blue;
                case "G":
                case "0G":
                case "g":
                    return BubbleKind.Green;
                case "D":
                case "0D":
                case "d":
                    return BubbleKind.Dark;
                case "P":
                case "0P":
                case "p":
                    return BubbleKind.Purple;
                case "O":
                case "0O":
                case "o":
                    return BubbleKind.Orange;
                case "X":
                case "0X":
                case "x":
                    return BubbleKind.LightBlue;
                case "Z":
                case "0Z":
                case "z":
                    return BubbleKind.LightRed;
                case "C":
                case "0C":
                    return BubbleKind.Air;
                case "W":
                case "0W":
                    return BubbleKind.Wood;
                case "S":
                case "I":
                    return BubbleKind.Money;
                case "A":
                    return BubbleKind.Special;
                case "E":
                    return BubbleKind.ElectricEffect;
                // A null string, an empty string, "#" or any unlisted code all land here.
                default:
                    return BubbleKind.Null;
            }
        }

        /// <summary>判断是否是地图道具泡泡. </summary>
        /// <param name="kind">输入的泡泡类型.</param>
        /// <returns>是否是地图道具泡泡.</returns>
        public static bool IsProp(this BubbleKind kind)
        {
            // Only Special, Bomb and ElectricEffect count as props. Money and Air do not.
            if (kind == BubbleKind.Special || kind == BubbleKind.Bomb||kind==BubbleKind.ElectricEffect) {
                return true;
            }
            return false;
        }
        /// <summary>判断是否是基础泡泡类型. </summary>
        /// <param name="kind">输入的泡泡类型.</param>
        /// <returns>是否是基础泡泡类型.</returns>
        public static bool IsNormal(this BubbleKind kind)
        {
            // Exactly the nine colour kinds count, which are the same kinds that have toxic codes
            // in GetToxicCodes. Air, Wood, Money and the prop kinds return false.
            if (kind == BubbleKind.Red
                || kind == BubbleKind.Yellow
                || kind == BubbleKind.Green
                || kind == BubbleKind.Purple
                || kind == BubbleKind.Dark
                || kind == BubbleKind.LightBlue
                || kind == BubbleKind.LightRed
                || kind == BubbleKind.Blue
                || kind == BubbleKind.Orange) {
                return true;
            }
            return false;
        }
    }
}
