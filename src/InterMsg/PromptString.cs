/*
 * Holds the fixed Chinese UI strings the item tooltip is built from, grouped as remaining time,
 * consumable effects, gem sockets, attribute names, level requirement and sell price. Each one is
 * a compile-time const, so its value is copied into every assembly that uses it, and a change
 * takes effect only after those assemblies are rebuilt. Labels end in a full-width colon, while
 * attribute names and unit words have none.
 */
namespace InterMsg
{
    /// <summary>
    /// UI text used by the item tooltip. The max HP and MP labels must stay "生命上限" and
    /// "魔法上限": tip_make_equip_plus_LevelTip switches on those literals.
    /// </summary>
    public class PromptString
    {
        /// <summary>
        /// The remaining-time label is paired with four unit words, from day down to second.
        /// </summary>
        public const string cItemInvidation = "已失效";
        public const string cMSCRemainTime = "剩余时间：";
        public const string cMSCDay = "天";
        public const string cMSCHour = "小时";
        public const string cMSCMinite = "分";
        public const string cMSCSecond = "秒";

        public const string cItemHPRevo = "生命恢复：";
        public const string cItemMPRevo = "魔法恢复：";
        public const string cItemHPRevoK = "快速生命恢复：";
        public const string cItemMPRevoK = "快速魔法恢复：";
        public const string cItemCanUse = "可使用：";
        public const string cItemStellUse = "还可使用：";
        /// <summary>
        /// This is a bare unit word with no colon, unlike the "can use" labels just above it.
        /// </summary>
        public const string cItemCi = "次";
        public const string cItemCanGet = "可获得：";
        public const string cItemTipContent = "内含物品：";
        public const string cItemTipNumber = "数量：";
        public const string cItemTipDownPK = "减少PK值：";
        public const string cItemTipHPRevoPSec = "秒恢复生命：";
        public const string cItemTipMPRevoPSec = "秒恢复魔法：";
        public const string cItemTipDian = "点";
        public const string cItemTipAddProb = "增加成功率：";
        /// <summary>
        /// Unlike the others, this string carries its own &lt;br&gt; tags before and after, so the
        /// description starts on a line of its own; ItemTipPanel also joins tooltip sections with
        /// &lt;br&gt;.
        /// </summary>
        public const string cTipItemDescription = "<br>物品描述：<br>";

        public const string cItemNullGemStone = "未镶嵌宝石";
        public const string cItemOneGemStone = "已镶嵌物品";

        /// <summary>
        /// The base, maximum and "activate" names are separate literals rather than a prefix joined
        /// to a base name, so each must be edited on its own.
        /// </summary>
        public const string cItemTipAC = "物理防御";
        public const string cItemTipMAC = "魔法防御";
        public const string cItemTipDC = "物理攻击";
        public const string cItemTipMC = "魔法攻击";
        public const string cItemTipSC = "道术攻击";
        public const string cItemTipMaxAC = "最大物理防御";
        public const string cItemTipMaxMAC = "最大魔法防御";
        public const string cItemTipMaxDC = "最大物理攻击";
        public const string cItemTipMaxMC = "最大魔法攻击";
        public const string cItemTipMaxSC = "最大道术攻击";
        public const string cItemTipMaxHp = "生命上限";
        public const string cItemTipMaxMp = "魔法上限";
        public const string cItemTipActivateAC = "激活物理防御";
        public const string cItemTipActivateMAC = "激活魔法防御";
        public const string cItemTipActivateDC = "激活物理攻击";
        public const string cItemTipActivateMC = "激活魔法攻击";
        public const string cItemTipActivateSC = "激活道术攻击";
        public const string cItemTipLuck = "幸运";
        public const string cItemTipUnluck = "诅咒";
        public const string cItemTipAcc = "准确";
        public const string cItemTipDodge = "敏捷";
        public const string cItemTipMDodge = "魔法躲避";
        public const string cItemTipPosionDodge = "中毒躲避";
        public const string cItemCriteRate = "暴击率";
        public const string cItemTipVampireTrigger = "吸血几率";
        public const string cItemTipVampire = "吸血比例";
        public const string cItemTipPower = "战斗力";
        public const string cItemTipAddProp = "极品属性";
        public const string cItemTipUpdProp = "强化属性";

        /// <summary>
        /// These two end in the full-width colon, like the labels in the consumable group.
        /// </summary>
        public const string cItemTipNeedLevel = "需要等级：";
        public const string cItemTipSellPrice = "出售价格：";
    }
}
