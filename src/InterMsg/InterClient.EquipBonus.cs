using System;
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        private string tip_make_equip_suit(InterItemDef itemDef, int targetId)
        {
            string text = "";
            Dictionary<string, object> desps_index;
            Dictionary<string, object> desps;
            List<int> list;
            bool flag = false;
            int num = 0;
            int[] array = new int[]
            {
                -4,
                -6,
                -8,
                -10,
                -11,
                -12,
                -13,
                -14,
                -18,
                -20,
                -22,
                -24,
                -84,
                -86,
                -38,
                -39,
                -40,
                -41,
                -42,
                -44,
                -46,
                -48,
                -122,
                -124,
                -126,
                -128
            };
            string[] array2;
            string text2 = "";
            string text3 = "";
            // The set key is the item's SubType minus 100000. For example, SubType 100012 looks up
            // set 12 in mSuitSetDesp. An item whose set has no entry gets an empty tooltip
            // section.
            int num2 = itemDef.SubType - 100000;
            if (!this.mSuitSetDesp.ContainsKey(num2))
            {
                return text;
            }
            desps_index = (Dictionary<string, object>)this.mSuitSetDesp[num2];
            int num3 = -1;
            // mID is unsigned, so both sides are widened to long before comparing. A targetId of
            // -1 or the main character's own id counts worn pieces on the main character. Any
            // other id is looked up among the mini ghosts on the map.
            if (targetId == (long)((ulong)this.mMainCharacter.mID) || targetId == -1)
            {
                num3 = this.mMainCharacter.mGhostGender;
                // Counts how many of the listed slots hold an item whose definition has the same
                // SubType as this item. The result, num, is compared with each bonus tier's
                // suitNum below.
                for (int i = 0; i < array.Length; i++)
                {
                    if (this.mMainCharacter.mItems.ContainsKey(array[i]) && this.mItemDesp2[((InterItem)this.mMainCharacter.mItems[array[i]]).mTypeID].SubType == itemDef.SubType)
                    {
                        num++;
                    }
                }
            }
            else
            {
                // An unknown target id yields an empty string rather than a partial tooltip.
                if (!this.mMap.mMiniGhosts.ContainsKey((uint)targetId))
                {
                    return text;
                }
                num3 = this.mMap.mMiniGhosts[(uint)targetId].mGhostGender;
                for (int j = 0; j < array.Length; j++)
                {
                    if (this.mMap.mMiniGhosts[(uint)targetId].mInfoItems.ContainsKey(array[j]) && this.mItemDesp2[((InterItem)this.mMap.mMiniGhosts[(uint)targetId].mInfoItems[array[j]]).mTypeID].SubType == itemDef.SubType)
                    {
                        num++;
                    }
                }
            }
            // Fashion clothes and weapons show the set name with an "owned/total" count and then
            // list every set piece. Other items show only the set name.
            if (InterItemDef.IsfashionCloth(itemDef.mTypeID) || InterItemDef.IsfashionWeapon(itemDef.mTypeID))
            {
                text = string.Concat(new string[]
                {
                    text,
                    "[",
                    desps_index["name"]?.ToString(),
                    " ",
                    num.ToString(),
                    "/",
                    desps_index["iAllSetNum"]?.ToString(),
                    "]<br>"
                });
            }
            else
            {
                text = text + desps_index["name"]?.ToString() + "<br>";
            }
            int num4 = (int)desps_index["equipSize"];
            List<int> list2 = (List<int>)desps_index["equipIDList"];
            if (InterItemDef.IsfashionCloth(itemDef.mTypeID) || InterItemDef.IsfashionWeapon(itemDef.mTypeID))
            {
                foreach (int typeId in list2)
                {
                    // num3 is the wearer's gender. build_suit_equip_item uses it to skip clothing
                    // pieces cut for the other gender.
                    text += this.build_suit_equip_item(targetId, typeId, num3);
                }
            }
            // paramlist must hold at least iSize entries. Otherwise the indexer throws.
            for (int k = 0; k < (int)desps_index["iSize"]; k++)
            {
                desps = ((List<Dictionary<string, object>>)desps_index["paramlist"])[k];
                list = (List<int>)desps["iValue"];
                // strAttribs is a colon-separated list of attribute keys. Empty entries are
                // dropped, so "dc::mc" gives two keys. Both this list and iValue must hold at
                // least desps["size"] entries, because both are indexed by l.
                array2 = ((string)desps["strAttribs"]).Split(new char[]
                {
                    ':'
                }, StringSplitOptions.RemoveEmptyEntries);
                // A tier is reached when its suitNum is no more than the number of pieces worn.
                // Fashion items mark reached tiers with the i_need_fail style and other items with
                // i_need_ok. Unreached tiers are gray in both cases.
                if (InterItemDef.IsfashionCloth(itemDef.mTypeID) || InterItemDef.IsfashionWeapon(itemDef.mTypeID))
                {
                    text2 = (((int)desps["suitNum"] <= num) ? "i_need_fail" : "i_gray");
                }
                else
                {
                    text2 = (((int)desps["suitNum"] <= num) ? "i_need_ok" : "i_gray");
                }
                for (int l = 0; l < (int)desps["size"]; l++)
                {
                    // flag is reset for every attribute. It marks values stored in tenths of a
                    // percent, which are shown as percentages.
                    flag = false;
                    string str = array2[l];
                    switch (str)
                    {
                        case "dc":
                            text3 = PromptString.cItemTipDC;
                            break;
                        case "mdc":
                            text3 = PromptString.cItemTipMaxDC;
                            break;
                        case "mc":
                            text3 = PromptString.cItemTipMC;
                            break;
                        case "mmc":
                            text3 = PromptString.cItemTipMaxMC;
                            break;
                        case "sc":
                            text3 = PromptString.cItemTipSC;
                            break;
                        case "msc":
                            text3 = PromptString.cItemTipMaxSC;
                            break;
                        case "hp":
                            text3 = PromptString.cItemTipMaxHp;
                            break;
                        case "mp":
                            text3 = PromptString.cItemTipMaxMp;
                            break;
                        case "ac":
                            text3 = PromptString.cItemTipAC;
                            break;
                        case "acm":
                            text3 = PromptString.cItemTipMaxAC;
                            break;
                        case "mac":
                            text3 = PromptString.cItemTipMAC;
                            break;
                        case "macm":
                            text3 = PromptString.cItemTipMaxMAC;
                            break;
                        case "luck":
                            text3 = PromptString.cItemTipLuck;
                            break;
                        case "cr":
                            text3 = PromptString.cItemCriteRate;
                            flag = true;
                            break;
                        case "acc":
                            text3 = PromptString.cItemTipAcc;
                            break;
                        case "dod":
                            text3 = PromptString.cItemTipDodge;
                            break;
                        case "xxb":
                            text3 = PromptString.cItemTipVampireTrigger;
                            flag = true;
                            break;
                        case "xxs":
                            text3 = PromptString.cItemTipVampire;
                            flag = true;
                            break;
                        case "MDC_pres":
                            text3 = "最大物攻";
                            flag = true;
                            break;
                        case "MMC_pres":
                            text3 = "最大魔攻";
                            flag = true;
                            break;
                        case "MSC_pres":
                            text3 = "最大道攻";
                            flag = true;
                            break;
                    }
                    // This suffix is only used on the fashion-item lines below.
                    string text4 = ((int)desps["suitNum"] <= num) ? "已激活)" : "未激活)";
                    if (InterItemDef.IsfashionCloth(itemDef.mTypeID) || InterItemDef.IsfashionWeapon(itemDef.mTypeID))
                    {
                        if (flag)
                        {
                            // Percent values are stored in tenths, and integer division truncates.
                            // For example, 125 is shown as "+12%".
                            text += this.makespan(text2, "(套装属性:" + text3 + "+" + (list[l] / 10).ToString() + "%" + text4);
                        }
                        else
                        {
                            text += this.makespan(text2, "(套装属性:" + text3 + "+" + list[l].ToString() + text4);
                        }
                    }
                    else if (flag)
                    {
                        // Non-fashion lines are prefixed with the tier's piece count instead of an
                        // activation suffix.
                        text += this.makespan(text2, "(" + desps["suitNum"].ToString() + "件) " + text3 + " +" + (list[l] / 10).ToString() + "%");
                    }
                    else
                    {
                        text += this.makespan(text2, "(" + desps["suitNum"].ToString() + "件) " + text3 + " +" + list[l].ToString());
                    }
                    text += "<br>";
                }
            }
            // Every attribute line ends in "<br>". The last one is cut off here; 4 is the length
            // of "<br>".
            if (text.EndsWith("<br>"))
            {
                text = text.Substring(0, text.Length - 4);
            }
            return text;
        }
        /// <summary>
        /// Returns one gray or highlighted line naming a set piece, or an empty string when that
        /// piece does not apply to the given gender.
        /// </summary>
        private string build_suit_equip_item(int targetId, int equipTypeID, int sex)
        {
            string result = "";
            if (this.CheckNeedToBuildSuitEquip(equipTypeID, sex))
            {
                InterItemDef interItemDef = this.mItemDesp2[equipTypeID];
                // A piece is highlighted only if the target is wearing that exact type id, not
                // merely another member of the same set.
                string text = this.HasDressEquip(targetId, interItemDef) ? "i_need_fail" : "i_gray";
                result = this.makespan(text, interItemDef.mName) + "<br>";
            }
            return result;
        }
        /// <summary>
        /// Checks a shorter slot list than tip_make_equip_suit uses. The match here is on the exact
        /// mTypeID rather than on SubType.
        /// </summary>
        private bool HasDressEquip(int targetId, InterItemDef itemDef)
        {
            int[] array = new int[]
            {
                -4,
                -6,
                -8,
                -10,
                -11,
                -12,
                -13,
                -14,
                -18,
                -20,
                -22,
                -24,
                -84,
                -86
            };
            if (targetId == (long)((ulong)this.mMainCharacter.mID) || targetId == -1)
            {
                for (int i = 0; i < array.Length; i++)
                {
                    int key = array[i];
                    if (this.mMainCharacter.mItems.ContainsKey(key) && ((InterItem)this.mMainCharacter.mItems[key]).mTypeID == itemDef.mTypeID)
                    {
                        return true;
                    }
                }
            }
            else
            {
                // An unknown target is treated as wearing nothing.
                if (!this.mMap.mMiniGhosts.ContainsKey((uint)targetId))
                {
                    return false;
                }
                for (int j = 0; j < array.Length; j++)
                {
                    int key2 = array[j];
                    if (this.mMap.mMiniGhosts[(uint)targetId].mInfoItems.ContainsKey(key2) && ((InterItem)this.mMap.mMiniGhosts[(uint)targetId].mInfoItems[key2]).mTypeID == itemDef.mTypeID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Type ids in 30000–39999 and 430000–439999 are gendered clothing. They are listed only
        /// when they match sex. Every other id is always listed.
        /// </summary>
        private bool CheckNeedToBuildSuitEquip(int equipTypeID, int sex)
        {
            if ((30000 <= equipTypeID && equipTypeID <= 39999) || (430000 <= equipTypeID && equipTypeID <= 439999))
            {
                if (this.CheckIsSexCloth(equipTypeID, sex))
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sex 200 matches the lower half of each range (30000–34999, 430000–434999). Sex 201
        /// matches the upper half (35000–39999, 435000–439999). Any other sex value matches
        /// nothing.
        /// </summary>
        private bool CheckIsSexCloth(int typeID, int sex)
        {
            if (sex == 200)
            {
                if ((30000 <= typeID && typeID <= 34999) || (430000 <= typeID && typeID <= 434999))
                {
                    return true;
                }
            }
            if (sex == 201)
            {
                if ((35000 <= typeID && typeID <= 39999) || (435000 <= typeID && typeID <= 439999))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Zero or negative values produce an empty string so the caller can skip the line.
        /// </summary>
        private string tip_make_equip_jiping_base(string domain, int _value)
        {
            string result = "";
            if (_value > 0)
            {
                result = this.makespan("i_value_jiping", "+" + _value.ToString() + " " + domain);
            }
            return result;
        }
        /// <summary>
        /// Builds the extra-attribute block. Each non-empty line is joined to the previous ones
        /// with "&lt;br&gt;", so there is no leading or trailing break. The header is added only
        /// when at least one line exists.
        /// </summary>
        private string tip_make_equip_jiping(InterItem item, InterItemDef item_define)
        {
            string result = "";
            string text = "";
            text = this.tip_make_equip_jiping_base(PromptString.cItemTipMaxAC, item.mAddAC);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_jiping_base(PromptString.cItemTipMaxMAC, item.mAddMAC);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_jiping_base(PromptString.cItemTipMaxDC, item.mAddDC);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_jiping_base(PromptString.cItemTipMaxMC, item.mAddMC);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_jiping_base(PromptString.cItemTipMaxSC, item.mAddSC);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_jiping_base("最大生命值", item.mAddHp);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_jiping_base("最大魔法值", item.mAddMp);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            // With every value zero the method returns an empty string, not just a header.
            if (result.Length > 0)
            {
                result = this.makespan("i_title_jiping", PromptString.cItemTipAddProp) + "<br>" + result;
            }
            return result;
        }
        private string tip_make_equip_upgrade_base(string domain, int _value)
        {
            string result = "";
            if (_value > 0)
            {
                result = this.makespan("i_value_upgrade", "+" + _value.ToString() + " " + domain);
            }
            return result;
        }
        /// <summary>
        /// need_ok equal to 1 selects the "succ" styles. Any other value selects the "fail" styles.
        /// Values of zero or below produce nothing.
        /// </summary>
        private string tip_make_equip_plus_attr(string domain, int _value, int need_ok, string unit = "")
        {
            string result = "";
            if (_value > 0)
            {
                if (need_ok == 1)
                {
                    result = this.makespan("i_domain_plus_succ", domain + ":") + this.makespan("i_value_plus_succ", _value.ToString() + unit);
                }
                else
                {
                    result = this.makespan("i_domain_plus_fail", domain + ":") + this.makespan("i_value_plus_fail", _value.ToString() + unit);
                }
            }
            return result;
        }
        /// <summary>
        /// The min-max form of tip_make_equip_plus_attr: a "value1-value2" row when either value is
        /// positive, in the "succ" styles when need_ok is 1 and the "fail" styles otherwise.
        /// </summary>
        public string tip_make_equip_plus_attr2(string domain, int value1, int value2, int need_ok, string unit = "")
        {
            string result = "";
            if (value1 > 0 || value2 > 0)
            {
                string style = need_ok == 1 ? "succ" : "fail";
                result = this.makespan("i_domain_plus_" + style, domain + ":") + this.makespan("i_value_plus_" + style, value1.ToString() + "-" + value2.ToString() + unit);
            }
            return result;
        }
        /// <summary>
        /// Builds the lines for one conditional bonus. Every emitted line starts with "&lt;br&gt;"
        /// and repeats the condition label in text. Only need types 201, 202 and 203 get a label
        /// and can be met. Any other type leaves the label empty and all values in the fail style.
        /// </summary>
        private string tip_make_equip_plus_one(InterItem item, InterItemDef item_define, InterItemPlusDef ipd)
        {
            string result = "";
            int num = 0;
            string arg = "";
            string text = "";
            switch (ipd.mNeedType)
            {
                case 201:
                    {
                        // Bit 8 of mItemFlags marks an identified item.
                        if ((item.mItemFlags & 8) != 0)
                        {
                            num = 1;
                            arg = "( 鉴定 ) ";
                            text += this.makespan("i_title_plus_succ", arg);
                        }
                        else
                        {
                            arg = "(未鉴定) ";
                            text += this.makespan("i_title_plus_fail", arg);
                        }
                        break;
                    }
                case 202:
                    {
                        arg = "(极品+" + ipd.mNeedParam1.ToString() + ") ";
                        // The condition holds when the five extra-attribute values together reach
                        // mNeedParam1. For example, 2+0+3+0+0 = 5 meets a requirement of 5.
                        if (item.mAddAC + item.mAddMAC + item.mAddDC + item.mAddMC + item.mAddSC >= ipd.mNeedParam1)
                        {
                            num = 1;
                            text += this.makespan("i_title_plus_succ", arg);
                        }
                        else
                        {
                            text += this.makespan("i_title_plus_fail", arg);
                        }
                        break;
                    }
                case 203:
                    {
                        arg = "(等级 " + ipd.mNeedParam1.ToString() + ") ";
                        // This checks the main character's level even when the tooltip is for
                        // another player's item.
                        if (this.mMainCharacter.mLevel >= ipd.mNeedParam1)
                        {
                            num = 1;
                            text += this.makespan("i_title_plus_succ", arg);
                        }
                        else
                        {
                            text += this.makespan("i_title_plus_fail", arg);
                        }
                        break;
                    }
            }
            string text2 = this.tip_make_equip_plus_attr2(PromptString.cItemTipAC, ipd.mAC, ipd.mACMax, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr2(PromptString.cItemTipMAC, ipd.mMAC, ipd.mMACMax, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr2(PromptString.cItemTipDC, ipd.mDC, ipd.mDCMax, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr2(PromptString.cItemTipMC, ipd.mMC, ipd.mMCMax, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr2(PromptString.cItemTipSC, ipd.mSC, ipd.mSCMax, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr(PromptString.cItemTipLuck, ipd.mLuck, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr(PromptString.cItemTipUnluck, ipd.mCurse, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr(PromptString.cItemTipAcc, ipd.Accuracy, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr(PromptString.cItemTipDodge, ipd.Dodge, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            // AntiMagic is scaled to a percentage of mMaxMagicAnti, with integer division. For
            // example, 3 of 10 shows as 30%. mMaxMagicAnti must not be zero.
            text2 = this.tip_make_equip_plus_attr(PromptString.cItemTipMDodge, ipd.AntiMagic * 100 / this.mMaxMagicAnti, num, "%");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            // AntiPosion is stored in tens of percent. For example, 4 shows as 40%.
            text2 = this.tip_make_equip_plus_attr(PromptString.cItemTipPosionDodge, ipd.AntiPosion * 10, num, "%");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxHp, ipd.MaxHP, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxMp, ipd.MaxMP, num, "");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            // These rows reuse the max HP and max MP labels with a "%" unit for the percentage
            // variants.
            text2 = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxHp, ipd.MaxHPPres, num, "%");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            text2 = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxMp, ipd.MaxMPPres, num, "%");
            if (text2.Length > 0)
            {
                result = result + "<br>" + text + text2;
            }
            return result;
        }
        /// <summary>
        /// Need types decide when a bonus counts. 200: the item's mLevel is at least mNeedParam1.
        /// 201: mItemlevel equals mNeedParam1 exactly. 202: the summed extra attributes reach
        /// mNeedParam1. 203: the main character's level reaches mNeedParam1. Unknown types are
        /// never open.
        /// </summary>
        private bool is_equip_plus_attr_open(InterItem item, InterItemDef item_define, InterItemPlusDef ipd)
        {
            switch (ipd.mNeedType)
            {
                case 200:
                    {
                        if (item.mLevel >= ipd.mNeedParam1)
                        {
                            return true;
                        }
                        break;
                    }
                case 201:
                    {
                        if (item.mItemlevel == ipd.mNeedParam1)
                        {
                            return true;
                        }
                        break;
                    }
                case 202:
                    {
                        if (item.mAddAC + item.mAddMAC + item.mAddDC + item.mAddMC + item.mAddSC >= ipd.mNeedParam1)
                        {
                            return true;
                        }
                        break;
                    }
                case 203:
                    {
                        if (this.mMainCharacter.mLevel >= ipd.mNeedParam1)
                        {
                            return true;
                        }
                        break;
                    }
            }
            return false;
        }
        /// <summary>
        /// Sums one attribute over all bonuses whose condition currently holds. The result is zero
        /// if none hold.
        /// </summary>
        private int get_equip_plus_attr(InterItem item, InterItemDef item_define, string att)
        {
            int num = 0;
            foreach (InterItemPlusDef interItemPlusDef in item_define.mPlusA)
            {
                if (this.is_equip_plus_attr_open(item, item_define, interItemPlusDef))
                {
                    num += interItemPlusDef.GetAttr(att);
                }
            }
            return num;
        }
        /// <summary>
        /// Builds the per-class strengthening block for an equipped item. Only negative positions
        /// are handled; an item at zero or above returns an empty string.
        /// </summary>
        private string tip_make_equip_plus_all_AF(InterItem item, InterItemDef item_define, int Strengthenlevel, int target)
        {
            if (item.mPosition >= 0)
            {
                return "";
            }
            int num = 0;
            int num2 = 0;
            int key = 100;
            // A target of 0 means the main character's own job. Otherwise target is taken as the
            // job code.
            if (target == 0)
            {
                key = this.mMainCharacter.mJob;
            }
            else
            {
                key = target;
            }
            // Jobs 100, 101 and 102 map to key bases 100, 200 and 300. Each slot adds a fixed
            // offset; for example, job 101 in slot -6 gives key 202. A position not listed leaves
            // the key at 0, and any other job leaves the base at 0.
            if (key == 100)
            {
                num2 = 100;
            }
            else if (key == 101)
            {
                num2 = 200;
            }
            else if (key == 102)
            {
                num2 = 300;
            }
            if (item.mPosition == -4)
            {
                num = num2;
            }
            else if (item.mPosition == -14)
            {
                num = num2 + 1;
            }
            else if (item.mPosition == -6)
            {
                num = num2 + 2;
            }
            else if (item.mPosition == -10)
            {
                num = num2 + 3;
            }
            else if (item.mPosition == -11)
            {
                num = num2 + 4;
            }
            else if (item.mPosition == -12)
            {
                num = num2 + 5;
            }
            else if (item.mPosition == -13)
            {
                num = num2 + 6;
            }
            else if (item.mPosition == -16)
            {
                num = num2 + 7;
            }
            else if (item.mPosition == -18)
            {
                num = num2 + 8;
            }
            else if (item.mPosition == -20)
            {
                num = num2 + 9;
            }
            else if (item.mPosition == -22)
            {
                num = num2 + 10;
            }
            else if (item.mPosition == -8)
            {
                num = num2 + 12;
            }
            Dictionary<object, object> dictionary = new Dictionary<object, object>();
            if (target == 0)
            {
                // The own window is checked before locking, and only the read is done under the
                // lock.
                if (!this.mEquipWindow.ContainsKey(num))
                {
                    return "";
                }
                lock (this.mEquipWindow)
                {
                    dictionary[num] = this.mEquipWindow[num];
                }
            }
            else
            {
                // The target window may be absent when no target has been inspected.
                if (this.mTargetEquipWindow == null)
                {
                    return "";
                }
                if (!this.mTargetEquipWindow.ContainsKey(num))
                {
                    return "";
                }
                dictionary[num] = this.mTargetEquipWindow[num];
            }
            Dictionary<int, int> dictionary2;
            // The strengthen tables must contain the computed key, because the Dictionary indexer
            // throws on a missing key. Jobs other than the three listed return an empty string.
            switch (key)
            {
                case 100:
                    dictionary2 = this.SoldiersStrengthen[num];
                    break;
                case 101:
                    dictionary2 = this.MasterStrengthen[num];
                    break;
                case 102:
                    dictionary2 = this.PriestsStrengthen[num];
                    break;
                default:
                    return "";
            }
            string text = "";
            string text2 = "";
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipAC, ((InterEquipWindow)dictionary[num]).mAddAC, ((InterEquipWindow)dictionary[num]).mAddACMax, Strengthenlevel, dictionary2);
            if (text.Length > 0)
            {
                if (text2.Length > 0)
                {
                    text2 += "<br>";
                }
                text2 += text;
            }
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipMAC, ((InterEquipWindow)dictionary[num]).mAddMAC, ((InterEquipWindow)dictionary[num]).mAddMACMax, Strengthenlevel, dictionary2);
            if (text.Length > 0)
            {
                if (text2.Length > 0)
                {
                    text2 += "<br>";
                }
                text2 += text;
            }
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipDC, ((InterEquipWindow)dictionary[num]).mAddDC, ((InterEquipWindow)dictionary[num]).mAddDCMax, Strengthenlevel, dictionary2);
            if (text.Length > 0)
            {
                if (text2.Length > 0)
                {
                    text2 += "<br>";
                }
                text2 += text;
            }
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipMC, ((InterEquipWindow)dictionary[num]).mAddMC, ((InterEquipWindow)dictionary[num]).mAddMCMax, Strengthenlevel, dictionary2);
            if (text.Length > 0)
            {
                if (text2.Length > 0)
                {
                    text2 += "<br>";
                }
                text2 += text;
            }
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipSC, ((InterEquipWindow)dictionary[num]).mAddSC, ((InterEquipWindow)dictionary[num]).mAddSCMax, Strengthenlevel, dictionary2);
            if (text.Length > 0)
            {
                if (text2.Length > 0)
                {
                    text2 += "<br>";
                }
                text2 += text;
            }
            // Passing -1 as max marks the HP and MP rows as single-value rows in
            // tip_make_equip_plus_LevelTip.
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipMaxHp, ((InterEquipWindow)dictionary[num]).mAddHp, -1, Strengthenlevel, dictionary2);
            if (text.Length > 0)
            {
                if (text2.Length > 0)
                {
                    text2 += "<br>";
                }
                text2 += text;
            }
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipMaxMp, ((InterEquipWindow)dictionary[num]).mAddMp, -1, Strengthenlevel, dictionary2);
            if (text.Length > 0)
            {
                if (text2.Length > 0)
                {
                    text2 += "<br>";
                }
                text2 += text;
            }
            return text2;
        }
        /// <summary>
        /// Returns nothing when both min and max are zero or below. param maps a strengthen level
        /// to its bonus value. Levels at or below Strengthenlevel use the i_name style and the rest
        /// use the fail style.
        /// </summary>
        private string tip_make_equip_plus_LevelTip(string domain, int min, int max, int Strengthenlevel, Dictionary<int, int> param)
        {
            string text = "";
            string text2 = "";
            if (min > 0 || max > 0)
            {
                text2 += this.makespan("i_value_base", min.ToString() + "-");
                text2 += this.makespan("i_value_base", max.ToString() ?? "");
            }
            if (text2.Length == 0)
            {
                return text2;
            }
            // Matching is on the literal label text, so a PromptString change to these labels
            // changes which branch runs.
            switch (domain)
            {
                case "生命上限":
                case "魔法上限":
                    if (min == 0)
                    {
                        domain = "最大物理防御：";
                    }
                    else
                    {
                        domain = "最小物理防御：";
                    }
                    break;
                default:
                    if (min == 0)
                    {
                        domain = "最大" + domain + "：";
                    }
                    else
                    {
                        domain = "最小" + domain + "：";
                    }
                    break;
            }
            // Each pass replaces text instead of appending. Only the line for the last key
            // enumerated is returned.
            foreach (int num in param.Keys)
            {
                if (Strengthenlevel >= num)
                {
                    // A max of -1 marks an HP or MP row, which shows only the bonus value followed
                    // by "&".
                    if (max == -1)
                    {
                        text = this.makespan("i_name", "[强化+" + num.ToString() + "] " + domain + ":") + param[num].ToString() + "&";
                    }
                    else if (min == 0)
                    {
                        text = this.makespan("i_name", "[强化+" + num.ToString() + "] " + domain + ":") + min.ToString() + "+" + param[num].ToString();
                    }
                    else
                    {
                        text = this.makespan("i_name", "[强化+" + num.ToString() + "] " + domain + ":") + param[num].ToString() + "+" + max.ToString();
                    }
                }
                else if (max == -1)
                {
                    text = this.makespan("i_title_plus_fail", "[强化+" + num.ToString() + "] " + domain + ":") + param[num].ToString() + "&";
                }
                else if (min == 0)
                {
                    text = this.makespan("i_title_plus_fail", "[强化+" + num.ToString() + "] " + domain + ":" + min.ToString() + "+" + param[num].ToString());
                }
                else
                {
                    text = this.makespan("i_title_plus_fail", "[强化+" + num.ToString() + "] " + domain + ":" + param[num].ToString() + "+" + max.ToString());
                }
            }
            return text;
        }
        /// <summary>
        /// Sorts mPlusA in place on the shared item definition, so later readers of that list see
        /// the sorted order. Type 200 bonuses are rendered as strengthening activations and all
        /// others as conditional bonuses.
        /// </summary>
        private string tip_make_equip_plus_all(InterItem item, InterItemDef item_define)
        {
            string text = "";
            item_define.mPlusA.Sort();
            foreach (InterItemPlusDef interItemPlusDef in item_define.mPlusA)
            {
                string str;
                if (200 == interItemPlusDef.mNeedType)
                {
                    str = this.tip_make_upgrade_activate(item, item_define, interItemPlusDef);
                }
                else
                {
                    str = this.tip_make_equip_plus_one(item, item_define, interItemPlusDef);
                }
                if (str.Length > 0)
                {
                    text += str;
                }
            }
            return text;
        }
        /// <summary>
        /// Strengthening bonuses come in tiers 6, 8 and 10. Reached tiers show in the succ style,
        /// and tiers above the item's level show in the fail style. A tier that matches no branch
        /// for the current level, or any item with a negative level, produces nothing. The
        /// critical-rate note is appended to every line.
        /// </summary>
        private string tip_make_upgrade_activate(InterItem item, InterItemDef item_define, InterItemPlusDef ipd)
        {
            string text = "";
            int num = 0;
            string text2 = "";
            string text3 = "";
            bool flag = false;
            string text4 = "";
            text4 = "(暴击+" + ipd.mCriteRate.ToString() + ")";
            text2 = "强化+" + ipd.mNeedParam1.ToString() + ":";
            // Below level 6 no tier is reached, so every tier of 6 or higher is shown as not
            // reached.
            if (item.mLevel >= 0 && item.mLevel < 6)
            {
                if (6 <= ipd.mNeedParam1)
                {
                    text3 += this.makespan("i_title_plus_fail", text2);
                    text4 = this.makespan("i_title_plus_fail", text4);
                    flag = true;
                }
            }
            else if (item.mLevel >= 6 && item.mLevel < 8)
            {
                // Levels 6–7 reach tier 6 only. A tier of 6 can never satisfy the fail test below
                // at these levels.
                if (6 == ipd.mNeedParam1)
                {
                    text3 += this.makespan("i_title_plus_succ", text2);
                    text4 = this.makespan("i_title_plus_succ", text4);
                    num = 1;
                    flag = true;
                }
                if (item.mLevel < ipd.mNeedParam1)
                {
                    text3 += this.makespan("i_title_plus_fail", text2);
                    text4 = this.makespan("i_title_plus_fail", text4);
                    flag = true;
                }
            }
            else if (item.mLevel >= 8 && item.mLevel < 10)
            {
                // Levels 8–9 reach tiers 6 and 8, and tier 10 is shown as not reached.
                if (6 == ipd.mNeedParam1)
                {
                    text3 += this.makespan("i_title_plus_succ", text2);
                    text4 = this.makespan("i_title_plus_succ", text4);
                    num = 1;
                    flag = true;
                }
                if (8 == ipd.mNeedParam1)
                {
                    text3 += this.makespan("i_title_plus_succ", text2);
                    text4 = this.makespan("i_title_plus_succ", text4);
                    num = 1;
                    flag = true;
                }
                if (item.mLevel < ipd.mNeedParam1)
                {
                    text3 += this.makespan("i_title_plus_fail", text2);
                    text4 = this.makespan("i_title_plus_fail", text4);
                    flag = true;
                }
            }
            else if (item.mLevel >= 10)
            {
                // At level 10 or more only tiers 6, 8 and 10 are shown, all reached. Other tier
                // values produce no line.
                if (6 == ipd.mNeedParam1)
                {
                    text3 += this.makespan("i_title_plus_succ", text2);
                    text4 = this.makespan("i_title_plus_succ", text4);
                    num = 1;
                    flag = true;
                }
                if (8 == ipd.mNeedParam1)
                {
                    text3 += this.makespan("i_title_plus_succ", text2);
                    text4 = this.makespan("i_title_plus_succ", text4);
                    num = 1;
                    flag = true;
                }
                if (10 == ipd.mNeedParam1)
                {
                    text3 += this.makespan("i_title_plus_succ", text2);
                    text4 = this.makespan("i_title_plus_succ", text4);
                    num = 1;
                    flag = true;
                }
            }
            if (flag)
            {
                // text3 is the strengthen-level label and text4 the crit note. Both are already
                // styled to match whether the tier is reached.
                string text5 = this.tip_make_equip_plus_attr2(PromptString.cItemTipActivateAC, ipd.mAC, ipd.mACMax, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr2(PromptString.cItemTipActivateMAC, ipd.mMAC, ipd.mMACMax, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr2(PromptString.cItemTipActivateDC, ipd.mDC, ipd.mDCMax, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr2(PromptString.cItemTipActivateMC, ipd.mMC, ipd.mMCMax, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr2(PromptString.cItemTipActivateSC, ipd.mSC, ipd.mSCMax, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr(PromptString.cItemTipLuck, ipd.mLuck, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr(PromptString.cItemTipUnluck, ipd.mCurse, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr(PromptString.cItemTipAcc, ipd.Accuracy, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr(PromptString.cItemTipDodge, ipd.Dodge, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr(PromptString.cItemTipMDodge, ipd.AntiMagic * 100 / this.mMaxMagicAnti, num, "%");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr(PromptString.cItemTipPosionDodge, ipd.AntiPosion * 10, num, "%");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxHp, ipd.MaxHP, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxMp, ipd.MaxMP, num, "");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxHp, ipd.MaxHPPres, num, "%");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
                text5 = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxMp, ipd.MaxMPPres, num, "%");
                if (text5.Length > 0)
                {
                    text = text + "<br>" + text3 + text5 + text4;
                }
            }
            return text;
        }
        /// <summary>
        /// Builds the upgrade-attribute block the same way as the extra-attribute block. Lines are
        /// joined with "&lt;br&gt;", and the header appears only when some value is positive.
        /// </summary>
        private string tip_make_equip_upgrade(InterItem item, InterItemDef item_define)
        {
            string result = "";
            string text = "";
            text = this.tip_make_equip_upgrade_base(PromptString.cItemTipMaxAC, item.mUpdAC);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_upgrade_base(PromptString.cItemTipMaxMAC, item.mUpdMAC);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_upgrade_base(PromptString.cItemTipMaxDC, item.mUpdDC);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_upgrade_base(PromptString.cItemTipMaxMC, item.mUpdMC);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_upgrade_base(PromptString.cItemTipMaxSC, item.mUpdSC);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            if (result.Length > 0)
            {
                // The remaining count assumes 10 upgrades in total. For example, mUpgradeCount 3
                // shows 7 remaining.
                result = this.makespan("i_title_upgrade", PromptString.cItemTipUpdProp) + this.makespan("i_desp", "(剩余强化次数" + (10 - item.mUpgradeCount).ToString() + ")") + "<br>" + result;
            }
            return result;
        }
    }
}
