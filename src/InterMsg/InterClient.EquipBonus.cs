/*
 * Builds the HTML-like tooltip fragments for equipment: suit set bonuses, extra stat rows, upgrade
 * rows, conditional bonus entries and strengthen-level rows. Rows are joined with "<br>" and
 * wrapped in makespan style classes. Each builder reads item data, definitions from mItemDesp2 and
 * mSuitSetDesp, and either the main character or a map mini ghost chosen by targetId. Most return
 * an empty string when there is nothing to show, so callers can concatenate results.
 * tip_make_equip_plus_all sends each conditional bonus entry to tip_make_upgrade_activate or
 * tip_make_equip_plus_one by need type, and both render through tip_make_equip_plus_attr and
 * tip_make_equip_plus_attr2. get_equip_plus_attr totals the entries that is_equip_plus_attr_open
 * accepts, and tip_make_equip_plus_all_AF feeds a per-job strengthen table and equip window into
 * tip_make_equip_plus_LevelTip.
 */
using System;
using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        /// <summary>
        /// Builds the suit tooltip for itemDef as seen on the owner chosen by targetId. It has a
        /// header line, for fashion items a list of the set's pieces, then one row per attribute of
        /// each bonus tier, joined with "&lt;br&gt;". Returns "" when the suit id has no entry in
        /// mSuitSetDesp, or when targetId names a mini ghost that is not on the map.
        /// </summary>
        private string tip_make_equip_suit(InterItemDef itemDef, int targetId)
        {
            string text = "";
            Dictionary<string, object> desps_index;
            Dictionary<string, object> desps;
            List<int> tierValues;
            bool isPercent = false;
            int wornCount = 0;
            // Slots scanned when counting worn pieces of the suit; HasDressEquip checks only the
            // first fourteen of these.
            int[] suitPositions = new int[]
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
            string[] attribKeys;
            string tierStyle = "";
            string attribName = "";
            // The suit id is the SubType offset by 100000, e.g. SubType 100012 looks up entry 12
            // in mSuitSetDesp.
            int suitId = itemDef.SubType - 100000;
            if (!this.mSuitSetDesp.ContainsKey(suitId))
            {
                return text;
            }
            desps_index = this.mSuitSetDesp[suitId];
            // gender starts at -1, but every path that reaches the piece list overwrites it from
            // the same owner whose slots are counted.
            int gender = -1;
            // targetId -1 and the main character's own id both read the main character; any other
            // value is treated as a mini ghost key on the current map.
            if (targetId == this.mMainCharacter.mID || targetId == -1)
            {
                gender = this.mMainCharacter.mGhostGender;
                // Counts how many of the listed slots hold an item whose definition has the same
                // SubType as this item. The result, wornCount, is compared with each bonus tier's
                // suitNum below.
                for (int i = 0; i < suitPositions.Length; i++)
                {
                    // Each slot entry is cast to InterItem and its type is looked up in
                    // mItemDesp2, so a match is by suit SubType, not by exact item type; two
                    // different pieces of the same suit both count.
                    if (this.mMainCharacter.mItems.ContainsKey(suitPositions[i]) && this.mItemDesp2[((InterItem)this.mMainCharacter.mItems[suitPositions[i]]).mTypeID].SubType == itemDef.SubType)
                    {
                        wornCount++;
                    }
                }
            }
            else
            {
                // An unknown ghost yields an empty tooltip rather than a header with a zero count.
                if (!this.mMap.mMiniGhosts.ContainsKey((uint)targetId))
                {
                    return text;
                }
                gender = this.mMap.mMiniGhosts[(uint)targetId].mGhostGender;
                for (int j = 0; j < suitPositions.Length; j++)
                {
                    if (this.mMap.mMiniGhosts[(uint)targetId].mInfoItems.ContainsKey(suitPositions[j]) && this.mItemDesp2[((InterItem)this.mMap.mMiniGhosts[(uint)targetId].mInfoItems[suitPositions[j]]).mTypeID].SubType == itemDef.SubType)
                    {
                        wornCount++;
                    }
                }
            }
            // Fashion clothing and weapons get a "[name worn/total]" header, e.g. "[name 2/5]"
            // when two pieces of a five-piece set are worn; other suits show only the name.
            if (InterItemDef.IsfashionCloth(itemDef.mTypeID) || InterItemDef.IsfashionWeapon(itemDef.mTypeID))
            {
                text = text + "[" + desps_index["name"]?.ToString() + " " + wornCount.ToString() + "/" + desps_index["iAllSetNum"]?.ToString() + "]<br>";
            }
            else
            {
                text = text + desps_index["name"]?.ToString() + "<br>";
            }
            int equipSize = (int)desps_index["equipSize"];
            // equipIDList holds the item type ids of the set's pieces; each is passed to
            // build_suit_equip_item, which may return "" for a piece.
            List<int> equipIDList = (List<int>)desps_index["equipIDList"];
            if (InterItemDef.IsfashionCloth(itemDef.mTypeID) || InterItemDef.IsfashionWeapon(itemDef.mTypeID))
            {
                foreach (int typeId in equipIDList)
                {
                    // build_suit_equip_item uses the wearer's gender to skip clothing pieces cut for
                    // the other gender.
                    text += this.build_suit_equip_item(targetId, typeId, gender);
                }
            }
            // Each of the iSize tiers is a dictionary in paramlist with suitNum (pieces needed),
            // strAttribs (colon-separated attribute keys) and iValue (one value per key, by
            // position). size gives how many key/value pairs to render.
            for (int k = 0; k < (int)desps_index["iSize"]; k++)
            {
                desps = ((List<Dictionary<string, object>>)desps_index["paramlist"])[k];
                tierValues = (List<int>)desps["iValue"];
                // Splitting "dc:mdc" gives ["dc", "mdc"]; RemoveEmptyEntries drops blanks from
                // doubled or trailing colons, so attribKeys[l] and tierValues[l] must still line
                // up after that, and size must not exceed either list.
                attribKeys = ((string)desps["strAttribs"]).Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (InterItemDef.IsfashionCloth(itemDef.mTypeID) || InterItemDef.IsfashionWeapon(itemDef.mTypeID))
                {
                    // A tier is active when the worn count reaches its suitNum, e.g. suitNum 3 is
                    // active with wornCount 3 and gets "i_gray" with wornCount 2. Fashion and
                    // ordinary suits use different style names for the active case.
                    tierStyle = (((int)desps["suitNum"] <= wornCount) ? "i_need_fail" : "i_gray");
                }
                else
                {
                    tierStyle = (((int)desps["suitNum"] <= wornCount) ? "i_need_ok" : "i_gray");
                }
                for (int l = 0; l < (int)desps["size"]; l++)
                {
                    // isPercent is reset for every attribute. It marks values stored in tenths of a
                    // percent, which are shown as percentages.
                    isPercent = false;
                    // Keys are matched case-sensitively; the three "_pres" keys use literal labels
                    // instead of PromptString entries.
                    switch (attribKeys[l])
                    {
                        case "dc":
                            attribName = PromptString.cItemTipDC;
                            break;
                        case "mdc":
                            attribName = PromptString.cItemTipMaxDC;
                            break;
                        case "mc":
                            attribName = PromptString.cItemTipMC;
                            break;
                        case "mmc":
                            attribName = PromptString.cItemTipMaxMC;
                            break;
                        case "sc":
                            attribName = PromptString.cItemTipSC;
                            break;
                        case "msc":
                            attribName = PromptString.cItemTipMaxSC;
                            break;
                        case "hp":
                            attribName = PromptString.cItemTipMaxHp;
                            break;
                        case "mp":
                            attribName = PromptString.cItemTipMaxMp;
                            break;
                        case "ac":
                            attribName = PromptString.cItemTipAC;
                            break;
                        case "acm":
                            attribName = PromptString.cItemTipMaxAC;
                            break;
                        case "mac":
                            attribName = PromptString.cItemTipMAC;
                            break;
                        case "macm":
                            attribName = PromptString.cItemTipMaxMAC;
                            break;
                        case "luck":
                            attribName = PromptString.cItemTipLuck;
                            break;
                        case "cr":
                            attribName = PromptString.cItemCriteRate;
                            isPercent = true;
                            break;
                        case "acc":
                            attribName = PromptString.cItemTipAcc;
                            break;
                        case "dod":
                            attribName = PromptString.cItemTipDodge;
                            break;
                        case "xxb":
                            attribName = PromptString.cItemTipVampireTrigger;
                            isPercent = true;
                            break;
                        case "xxs":
                            attribName = PromptString.cItemTipVampire;
                            isPercent = true;
                            break;
                        case "MDC_pres":
                            attribName = "最大物攻";
                            isPercent = true;
                            break;
                        case "MMC_pres":
                            attribName = "最大魔攻";
                            isPercent = true;
                            break;
                        case "MSC_pres":
                            attribName = "最大道攻";
                            isPercent = true;
                            break;
                    }
                    // The state text closes the parenthesis opened by "(套装属性:" in the fashion rows
                    // below; the non-fashion rows don't use it.
                    string tierState = ((int)desps["suitNum"] <= wornCount) ? "已激活)" : "未激活)";
                    if (InterItemDef.IsfashionCloth(itemDef.mTypeID) || InterItemDef.IsfashionWeapon(itemDef.mTypeID))
                    {
                        if (isPercent)
                        {
                            // Percent values are integer-divided by 10, so 55 is shown as 5% and 9
                            // as 0%.
                            text += this.makespan(tierStyle, "(套装属性:" + attribName + "+" + (tierValues[l] / 10).ToString() + "%" + tierState);
                        }
                        else
                        {
                            text += this.makespan(tierStyle, "(套装属性:" + attribName + "+" + tierValues[l].ToString() + tierState);
                        }
                    }
                    else if (isPercent)
                    {
                        // Non-fashion rows lead with the tier's piece count, e.g. "(3件) " followed
                        // by the label and the value.
                        text += this.makespan(tierStyle, "(" + desps["suitNum"].ToString() + "件) " + attribName + " +" + (tierValues[l] / 10).ToString() + "%");
                    }
                    else
                    {
                        text += this.makespan(tierStyle, "(" + desps["suitNum"].ToString() + "件) " + attribName + " +" + tierValues[l].ToString());
                    }
                    text += "<br>";
                }
            }
            // Every row adds "<br>", so the last four characters are cut to leave no trailing
            // break. When there are no rows, this removes the header's own "<br>" instead.
            if (text.EndsWith("<br>"))
            {
                text = text.Substring(0, text.Length - 4);
            }
            return text;
        }
        /// <summary>
        /// Returns the piece's name plus "&lt;br&gt;", styled by whether the owner has that exact
        /// type in one of the dress slots. Returns "" when CheckNeedToBuildSuitEquip rules the
        /// piece out for this sex.
        /// </summary>
        private string build_suit_equip_item(int targetId, int equipTypeID, int sex)
        {
            string result = "";
            if (this.CheckNeedToBuildSuitEquip(equipTypeID, sex))
            {
                // mItemDesp2 is indexed directly, so equipTypeID must have a definition there.
                InterItemDef interItemDef = this.mItemDesp2[equipTypeID];
                string text = this.HasDressEquip(targetId, interItemDef) ? "i_need_fail" : "i_gray";
                result = this.makespan(text, interItemDef.mName) + "<br>";
            }
            return result;
        }
        /// <summary>
        /// Looks in the fourteen dress slots of the main character (targetId -1 or its own id) or
        /// of a map mini ghost for an item whose mTypeID equals itemDef's. Unlike the suit count,
        /// which compares SubType, this needs the exact type. Returns true on the first hit and
        /// false for an unknown ghost.
        /// </summary>
        private bool HasDressEquip(int targetId, InterItemDef itemDef)
        {
            int[] dressPositions = new int[]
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
            if (targetId == this.mMainCharacter.mID || targetId == -1)
            {
                for (int i = 0; i < dressPositions.Length; i++)
                {
                    int key = dressPositions[i];
                    if (this.mMainCharacter.mItems.ContainsKey(key) && ((InterItem)this.mMainCharacter.mItems[key]).mTypeID == itemDef.mTypeID)
                    {
                        return true;
                    }
                }
            }
            else
            {
                if (!this.mMap.mMiniGhosts.ContainsKey((uint)targetId))
                {
                    return false;
                }
                for (int j = 0; j < dressPositions.Length; j++)
                {
                    int key = dressPositions[j];
                    if (this.mMap.mMiniGhosts[(uint)targetId].mInfoItems.ContainsKey(key) && ((InterItem)this.mMap.mMiniGhosts[(uint)targetId].mInfoItems[key]).mTypeID == itemDef.mTypeID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Type ids in 30000–39999 or 430000–439999 are shown only when CheckIsSexCloth accepts
        /// them for sex; every id outside those ranges is shown. E.g. 36000 with sex 200 returns
        /// false, and 50000 returns true for any sex.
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
        /// Splits each range in half. Sex 200 accepts 30000–34999 and 430000–434999, and sex 201
        /// accepts 35000–39999 and 435000–439999. Any other sex value accepts nothing, so every
        /// ranged piece is hidden for it.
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
        /// Builds one "+value domain" span in the "i_value_jiping" style. Zero or negative values
        /// give "", which the caller uses to skip the row.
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
        /// Lists the item's extra AC, MAC, DC, MC, SC, HP and MP in that fixed order, one row for
        /// each positive value, separated by "&lt;br&gt;" with no leading or trailing break. The
        /// title row is prepended only when at least one row exists, e.g. mAddAC 2 and mAddDC 1
        /// give three lines: title, "+2" AC and "+1" DC. All zero gives "".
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
            if (result.Length > 0)
            {
                result = this.makespan("i_title_jiping", PromptString.cItemTipAddProp) + "<br>" + result;
            }
            return result;
        }
        /// <summary>
        /// Same as the extra-stat row builder, but in the "i_value_upgrade" style; used by
        /// tip_make_equip_upgrade.
        /// </summary>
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
        /// Renders "domain:" and the value with its unit in separate spans. need_ok 1 selects the
        /// "succ" styles and any other value the "fail" styles. Zero or negative values give "".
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
            // A row is still made when only one side is positive, e.g. 0 and 3 render as "0-3".
            if (value1 > 0 || value2 > 0)
            {
                string style = need_ok == 1 ? "succ" : "fail";
                result = this.makespan("i_domain_plus_" + style, domain + ":") + this.makespan("i_value_plus_" + style, value1.ToString() + "-" + value2.ToString() + unit);
            }
            return result;
        }
        /// <summary>
        /// Renders one conditional bonus entry as rows that each start with "&lt;br&gt;" and the
        /// need label, so the result is either "" or begins with a break; tip_make_equip_plus_all
        /// concatenates these directly. needOk decides succ or fail styling for every row of the
        /// entry.
        /// </summary>
        private string tip_make_equip_plus_one(InterItem item, InterItemDef item_define, InterItemPlusDef ipd)
        {
            string result = "";
            int needOk = 0;
            string needLabel = "";
            string needTitle = "";
            // Need types other than 201–203 leave needOk 0 and needTitle empty, so their rows
            // appear in the fail style with no label.
            switch (ipd.mNeedType)
            {
                case 201:
                    {
                        // Type 201 is met when the bit with value 8 is set in mItemFlags.
                        if ((item.mItemFlags & 8) != 0)
                        {
                            needOk = 1;
                            needLabel = "( 鉴定 ) ";
                            needTitle += this.makespan("i_title_plus_succ", needLabel);
                        }
                        else
                        {
                            needLabel = "(未鉴定) ";
                            needTitle += this.makespan("i_title_plus_fail", needLabel);
                        }
                        break;
                    }
                case 202:
                    {
                        needLabel = "(极品+" + ipd.mNeedParam1.ToString() + ") ";
                        // Type 202 sums the five mAdd stats AC, MAC, DC, MC and SC, e.g. 2+0+3+0+1
                        // = 6 meets a threshold of 6 but not 7. The HP and MP extras are not
                        // counted.
                        if (item.mAddAC + item.mAddMAC + item.mAddDC + item.mAddMC + item.mAddSC >= ipd.mNeedParam1)
                        {
                            needOk = 1;
                            needTitle += this.makespan("i_title_plus_succ", needLabel);
                        }
                        else
                        {
                            needTitle += this.makespan("i_title_plus_fail", needLabel);
                        }
                        break;
                    }
                case 203:
                    {
                        needLabel = "(等级 " + ipd.mNeedParam1.ToString() + ") ";
                        // Type 203 compares the main character's level; the method takes no
                        // target, so it never reads another owner's level.
                        if (this.mMainCharacter.mLevel >= ipd.mNeedParam1)
                        {
                            needOk = 1;
                            needTitle += this.makespan("i_title_plus_succ", needLabel);
                        }
                        else
                        {
                            needTitle += this.makespan("i_title_plus_fail", needLabel);
                        }
                        break;
                    }
            }
            // The five min-max pairs come first, then the single values; each row is added only
            // when its builder returns text.
            string line = this.tip_make_equip_plus_attr2(PromptString.cItemTipAC, ipd.mAC, ipd.mACMax, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr2(PromptString.cItemTipMAC, ipd.mMAC, ipd.mMACMax, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr2(PromptString.cItemTipDC, ipd.mDC, ipd.mDCMax, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr2(PromptString.cItemTipMC, ipd.mMC, ipd.mMCMax, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr2(PromptString.cItemTipSC, ipd.mSC, ipd.mSCMax, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr(PromptString.cItemTipLuck, ipd.mLuck, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr(PromptString.cItemTipUnluck, ipd.mCurse, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr(PromptString.cItemTipAcc, ipd.Accuracy, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr(PromptString.cItemTipDodge, ipd.Dodge, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            // Magic dodge is turned into a percentage of mMaxMagicAnti with integer division, e.g.
            // AntiMagic 3 with mMaxMagicAnti 10 shows 30%, and 1 with 3 shows 33%.
            line = this.tip_make_equip_plus_attr(PromptString.cItemTipMDodge, ipd.AntiMagic * 100 / this.mMaxMagicAnti, needOk, "%");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            // Poison dodge is multiplied by 10 for display, e.g. 2 shows as 20%.
            line = this.tip_make_equip_plus_attr(PromptString.cItemTipPosionDodge, ipd.AntiPosion * 10, needOk, "%");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxHp, ipd.MaxHP, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxMp, ipd.MaxMP, needOk, "");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            // Percentage HP and MP reuse the flat HP and MP labels and differ from them only by
            // the "%" unit.
            line = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxHp, ipd.MaxHPPres, needOk, "%");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            line = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxMp, ipd.MaxMPPres, needOk, "%");
            if (line.Length > 0)
            {
                result = result + "<br>" + needTitle + line;
            }
            return result;
        }
        /// <summary>
        /// Decides whether a conditional bonus entry counts toward totals. Type 200 needs the
        /// item's mLevel at least the parameter, 201 needs mItemlevel exactly equal to it, 202
        /// needs the five mAdd stats to sum to at least it, and 203 needs the main character's
        /// level at least it. Any other need type is never open.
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
        /// Sums GetAttr(att) over each entry of item_define.mPlusA whose condition is met. E.g. two
        /// open entries giving 5 and 3 and a closed one giving 4 total 8; with no open entries the
        /// result is 0.
        /// </summary>
        private int get_equip_plus_attr(InterItem item, InterItemDef item_define, string att)
        {
            int total = 0;
            foreach (InterItemPlusDef interItemPlusDef in item_define.mPlusA)
            {
                if (this.is_equip_plus_attr_open(item, item_define, interItemPlusDef))
                {
                    total += interItemPlusDef.GetAttr(att);
                }
            }
            return total;
        }
        /// <summary>
        /// Builds strengthen-level rows for an equipped item; items with mPosition 0 or above
        /// return "". target 0 means the main character, its job and mEquipWindow. Any other target
        /// value is used directly as the job code and selects mTargetEquipWindow.
        /// </summary>
        private string tip_make_equip_plus_all_AF(InterItem item, InterItemDef item_define, int Strengthenlevel, int target)
        {
            if (item.mPosition >= 0)
            {
                return "";
            }
            int windowKey = 0;
            int jobBase = 0;
            int job = 100;
            if (target == 0)
            {
                job = this.mMainCharacter.mJob;
            }
            else
            {
                job = target;
            }
            // Jobs 100, 101 and 102 map to key bases 100, 200 and 300. Any other job leaves the
            // base at 0 and is rejected by the table switch below.
            if (job == 100)
            {
                jobBase = 100;
            }
            else if (job == 101)
            {
                jobBase = 200;
            }
            else if (job == 102)
            {
                jobBase = 300;
            }
            // The slot adds an offset to the base, e.g. job 101 with mPosition -14 gives key 201,
            // and with -8 gives 212. No slot maps to offset 11, and a slot not listed leaves the
            // key at 0.
            if (item.mPosition == -4)
            {
                windowKey = jobBase;
            }
            else if (item.mPosition == -14)
            {
                windowKey = jobBase + 1;
            }
            else if (item.mPosition == -6)
            {
                windowKey = jobBase + 2;
            }
            else if (item.mPosition == -10)
            {
                windowKey = jobBase + 3;
            }
            else if (item.mPosition == -11)
            {
                windowKey = jobBase + 4;
            }
            else if (item.mPosition == -12)
            {
                windowKey = jobBase + 5;
            }
            else if (item.mPosition == -13)
            {
                windowKey = jobBase + 6;
            }
            else if (item.mPosition == -16)
            {
                windowKey = jobBase + 7;
            }
            else if (item.mPosition == -18)
            {
                windowKey = jobBase + 8;
            }
            else if (item.mPosition == -20)
            {
                windowKey = jobBase + 9;
            }
            else if (item.mPosition == -22)
            {
                windowKey = jobBase + 10;
            }
            else if (item.mPosition == -8)
            {
                windowKey = jobBase + 12;
            }
            InterEquipWindow equipWindow;
            if (target == 0)
            {
                // The main character's window is read while holding a lock on the mEquipWindow
                // dictionary object.
                if (!this.mEquipWindow.ContainsKey(windowKey))
                {
                    return "";
                }
                lock (this.mEquipWindow)
                {
                    equipWindow = this.mEquipWindow[windowKey];
                }
            }
            else
            {
                // A null target window map, or one without this key, yields "" rather than an
                // error.
                if (this.mTargetEquipWindow == null)
                {
                    return "";
                }
                if (!this.mTargetEquipWindow.ContainsKey(windowKey))
                {
                    return "";
                }
                equipWindow = this.mTargetEquipWindow[windowKey];
            }
            Dictionary<int, int> strengthenTable;
            // The strengthen table comes from the job's dictionary under the same window key. It
            // maps a strengthen level to the value shown for that level.
            switch (job)
            {
                case 100:
                    strengthenTable = this.SoldiersStrengthen[windowKey];
                    break;
                case 101:
                    strengthenTable = this.MasterStrengthen[windowKey];
                    break;
                case 102:
                    strengthenTable = this.PriestsStrengthen[windowKey];
                    break;
                default:
                    return "";
            }
            // Rows are joined with "<br>" with no leading break, in AC, MAC, DC, MC, SC, HP, MP
            // order; empty rows are skipped.
            string text = "";
            string result = "";
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipAC, equipWindow.mAddAC, equipWindow.mAddACMax, Strengthenlevel, strengthenTable);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipMAC, equipWindow.mAddMAC, equipWindow.mAddMACMax, Strengthenlevel, strengthenTable);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipDC, equipWindow.mAddDC, equipWindow.mAddDCMax, Strengthenlevel, strengthenTable);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipMC, equipWindow.mAddMC, equipWindow.mAddMCMax, Strengthenlevel, strengthenTable);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipSC, equipWindow.mAddSC, equipWindow.mAddSCMax, Strengthenlevel, strengthenTable);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            // HP and MP pass -1 as max, which tip_make_equip_plus_LevelTip renders as a single
            // value with a "&" suffix instead of a min+max pair.
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipMaxHp, equipWindow.mAddHp, -1, Strengthenlevel, strengthenTable);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            text = this.tip_make_equip_plus_LevelTip(PromptString.cItemTipMaxMp, equipWindow.mAddMp, -1, Strengthenlevel, strengthenTable);
            if (text.Length > 0)
            {
                if (result.Length > 0)
                {
                    result += "<br>";
                }
                result += text;
            }
            return result;
        }
        /// <summary>
        /// Returns one row for a stat: "" when neither min nor max is positive, otherwise the row
        /// for the last level in param's enumeration order. The label is styled "i_name" when
        /// Strengthenlevel has reached that level and with the fail title style when it has not.
        /// </summary>
        private string tip_make_equip_plus_LevelTip(string domain, int min, int max, int Strengthenlevel, Dictionary<int, int> param)
        {
            string text = "";
            string values = "";
            if (min > 0 || max > 0)
            {
                values += this.makespan("i_value_base", min.ToString() + "-");
                values += this.makespan("i_value_base", max.ToString());
            }
            if (values.Length == 0)
            {
                return values;
            }
            // The domain is rewritten before use. Two literal labels are replaced by fixed text,
            // and any other label gets a prefix chosen by whether min is 0.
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
            // text is overwritten on every pass, so only the final key's row is returned; an empty
            // param returns "".
            foreach (int level in param.Keys)
            {
                // E.g. param {3:5, 6:10}, min 0, max 20, Strengthenlevel 4: the level 3 pass
                // builds a reached row ending ":0+5". The level 6 pass then replaces it with a
                // fail-styled row ending ":0+10", which is the one returned.
                if (Strengthenlevel >= level)
                {
                    if (max == -1)
                    {
                        text = this.makespan("i_name", "[强化+" + level.ToString() + "] " + domain + ":") + param[level].ToString() + "&";
                    }
                    else if (min == 0)
                    {
                        text = this.makespan("i_name", "[强化+" + level.ToString() + "] " + domain + ":") + min.ToString() + "+" + param[level].ToString();
                    }
                    else
                    {
                        text = this.makespan("i_name", "[强化+" + level.ToString() + "] " + domain + ":") + param[level].ToString() + "+" + max.ToString();
                    }
                }
                else if (max == -1)
                {
                    // In the unreached min and max forms the whole row, value included, sits
                    // inside the fail span; in the single-value form only the label is styled.
                    text = this.makespan("i_title_plus_fail", "[强化+" + level.ToString() + "] " + domain + ":") + param[level].ToString() + "&";
                }
                else if (min == 0)
                {
                    text = this.makespan("i_title_plus_fail", "[强化+" + level.ToString() + "] " + domain + ":" + min.ToString() + "+" + param[level].ToString());
                }
                else
                {
                    text = this.makespan("i_title_plus_fail", "[强化+" + level.ToString() + "] " + domain + ":" + param[level].ToString() + "+" + max.ToString());
                }
            }
            return text;
        }
        /// <summary>
        /// Sorts item_define.mPlusA in place with its default ordering, so the definition's list
        /// keeps the new order afterwards. Entries with need type 200 then go to
        /// tip_make_upgrade_activate and all others to tip_make_equip_plus_one. Each returns "" or
        /// text beginning with "&lt;br&gt;", so the result is a run of rows that starts with a
        /// break.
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
        /// Renders a strengthen-tier entry whose mNeedParam1 is the required level. The item's
        /// mLevel band decides which tiers are shown and how. Reached tiers among 6, 8 and 10 get
        /// the succ styles and needOk 1, tiers above the current level get the fail styles, and the
        /// rest are hidden.
        /// </summary>
        private string tip_make_upgrade_activate(InterItem item, InterItemDef item_define, InterItemPlusDef ipd)
        {
            string text = "";
            int needOk = 0;
            string levelTitle = "";
            bool isShown = false;
            // Both labels are built once and then wrapped in a span by whichever branch fires. At
            // most one branch fires per call, because a succ branch needs a tier at or below
            // mLevel and a fail branch needs a tier above it.
            string critNote = "(暴击+" + ipd.mCriteRate.ToString() + ")";
            string levelLabel = "强化+" + ipd.mNeedParam1.ToString() + ":";
            // Levels 0–5 show every tier of 6 or more as unreached. A tier of 5 or less is not
            // shown, and a negative mLevel shows nothing.
            if (item.mLevel >= 0 && item.mLevel < 6)
            {
                if (6 <= ipd.mNeedParam1)
                {
                    levelTitle += this.makespan("i_title_plus_fail", levelLabel);
                    critNote = this.makespan("i_title_plus_fail", critNote);
                    isShown = true;
                }
            }
            else if (item.mLevel >= 6 && item.mLevel < 8)
            {
                // With mLevel 7, tier 6 is reached, tiers 8 and 10 are unreached, and a tier of 7
                // or below other than 6 is hidden.
                if (6 == ipd.mNeedParam1)
                {
                    levelTitle += this.makespan("i_title_plus_succ", levelLabel);
                    critNote = this.makespan("i_title_plus_succ", critNote);
                    needOk = 1;
                    isShown = true;
                }
                if (item.mLevel < ipd.mNeedParam1)
                {
                    levelTitle += this.makespan("i_title_plus_fail", levelLabel);
                    critNote = this.makespan("i_title_plus_fail", critNote);
                    isShown = true;
                }
            }
            else if (item.mLevel >= 8 && item.mLevel < 10)
            {
                if (6 == ipd.mNeedParam1)
                {
                    levelTitle += this.makespan("i_title_plus_succ", levelLabel);
                    critNote = this.makespan("i_title_plus_succ", critNote);
                    needOk = 1;
                    isShown = true;
                }
                if (8 == ipd.mNeedParam1)
                {
                    levelTitle += this.makespan("i_title_plus_succ", levelLabel);
                    critNote = this.makespan("i_title_plus_succ", critNote);
                    needOk = 1;
                    isShown = true;
                }
                if (item.mLevel < ipd.mNeedParam1)
                {
                    levelTitle += this.makespan("i_title_plus_fail", levelLabel);
                    critNote = this.makespan("i_title_plus_fail", critNote);
                    isShown = true;
                }
            }
            else if (item.mLevel >= 10)
            {
                // From level 10 up, only tiers 6, 8 and 10 are shown, all as reached; a higher
                // tier such as 12 is hidden.
                if (6 == ipd.mNeedParam1)
                {
                    levelTitle += this.makespan("i_title_plus_succ", levelLabel);
                    critNote = this.makespan("i_title_plus_succ", critNote);
                    needOk = 1;
                    isShown = true;
                }
                if (8 == ipd.mNeedParam1)
                {
                    levelTitle += this.makespan("i_title_plus_succ", levelLabel);
                    critNote = this.makespan("i_title_plus_succ", critNote);
                    needOk = 1;
                    isShown = true;
                }
                if (10 == ipd.mNeedParam1)
                {
                    levelTitle += this.makespan("i_title_plus_succ", levelLabel);
                    critNote = this.makespan("i_title_plus_succ", critNote);
                    needOk = 1;
                    isShown = true;
                }
            }
            if (isShown)
            {
                // levelTitle is the strengthen-level label and critNote the crit note. Both are
                // already styled to match whether the tier is reached.
                string line = this.tip_make_equip_plus_attr2(PromptString.cItemTipActivateAC, ipd.mAC, ipd.mACMax, needOk, "");
                if (line.Length > 0)
                {
                    // Each row has the level label before it and the crit note after it, so the
                    // crit note repeats on every row of the entry, even when mCriteRate is 0.
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr2(PromptString.cItemTipActivateMAC, ipd.mMAC, ipd.mMACMax, needOk, "");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr2(PromptString.cItemTipActivateDC, ipd.mDC, ipd.mDCMax, needOk, "");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr2(PromptString.cItemTipActivateMC, ipd.mMC, ipd.mMCMax, needOk, "");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr2(PromptString.cItemTipActivateSC, ipd.mSC, ipd.mSCMax, needOk, "");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr(PromptString.cItemTipLuck, ipd.mLuck, needOk, "");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr(PromptString.cItemTipUnluck, ipd.mCurse, needOk, "");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr(PromptString.cItemTipAcc, ipd.Accuracy, needOk, "");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr(PromptString.cItemTipDodge, ipd.Dodge, needOk, "");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr(PromptString.cItemTipMDodge, ipd.AntiMagic * 100 / this.mMaxMagicAnti, needOk, "%");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr(PromptString.cItemTipPosionDodge, ipd.AntiPosion * 10, needOk, "%");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxHp, ipd.MaxHP, needOk, "");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxMp, ipd.MaxMP, needOk, "");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxHp, ipd.MaxHPPres, needOk, "%");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
                line = this.tip_make_equip_plus_attr(PromptString.cItemTipMaxMp, ipd.MaxMPPres, needOk, "%");
                if (line.Length > 0)
                {
                    text = text + "<br>" + levelTitle + line + critNote;
                }
            }
            return text;
        }
        /// <summary>
        /// Lists the item's upgrade gains for AC, MAC, DC, MC and SC, one row for each positive
        /// value, joined by "&lt;br&gt;". The title, with a remaining-count note, is added only
        /// when at least one row exists; otherwise the result is "".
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
                // The remaining count is 10 minus mUpgradeCount, e.g. 3 upgrades done shows 7.
                result = this.makespan("i_title_upgrade", PromptString.cItemTipUpdProp) + this.makespan("i_desp", "(剩余强化次数" + (10 - item.mUpgradeCount).ToString() + ")") + "<br>" + result;
            }
            return result;
        }
    }
}
