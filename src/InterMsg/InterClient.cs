/*
 * Builds the HTML-like tooltip text for items: validity and remaining time, consumable effects,
 * upgrade and gem-slot lines, and the stat lines for equipment. Every piece is made by joining
 * makespan(style, text) calls and "<br>" separators, and an empty string means the section is left
 * out. ItemTipDissipative collects the name, need, effect, sell-price and description sections
 * into a dictionary keyed by section name. Methods that look up other item definitions read the
 * shared mItemDesp2 map while holding a lock on the map itself. The stat helpers write min-max
 * ranges or single bonus values, and some colour them against a comparison value.
 */
using System.Collections.Generic;


namespace InterMsg
{
    public partial class InterClient
    {
        /// <summary>
        /// Gives the validity line for an item instance. A zero mValidation marks the item as
        /// invalid. Otherwise the line shows how much time is left, and there is no line when no
        /// time is left.
        /// </summary>
        private string tip_make_validation(InterItem item)
        {
            // The invalid check runs first, so an item with mValidation of 0 shows the invalid
            // text even when mRemainTime is positive.
            if (item.mValidation == 0)
            {
                return makespan("i_invalidate", PromptString.cItemInvidation);
            }

            // A validation value other than zero with mRemainTime of 0 or below falls through and
            // returns an empty string, so no validity line appears.
            if (item.mRemainTime > 0)
            {
                return makespan("i_validate", GetRemainTime(item.mRemainTime));
            }

            return "";
        }

        /// <summary>
        /// Turns a count of seconds into the remaining-time prefix followed by day, hour, minute
        /// and second parts. For example, 90061 gives 1 day, then 3661 left gives 1 hour, then 61
        /// left gives 1 minute and 1 second, and the seconds are written as "01".
        /// </summary>
        private string GetRemainTime(int remainTime)
        {
            string str_SecondEnd = string.Empty;
            // The parts are found by division and remainder, using 86400 seconds a day, 3600 an
            // hour and 60 a minute. Each remainder feeds the next smaller unit.
            int nDay = remainTime / 86400;
            int nDayModResult = remainTime % 86400;
            int nHour = nDayModResult / 3600;
            int nHourModResult = nDayModResult % 3600;
            int nMinute = nHourModResult / 60;
            int nSecond = nHourModResult % 60;

            // The only caller passes a positive value, so nSecond is never negative there. C#
            // remainders of negative numbers are negative or zero, so some negative inputs would
            // return an empty string here.
            if (nSecond >= 0)
            {
                string remainTimeStr = PromptString.cMSCRemainTime;

                // A day, hour or minute count of zero is left out. For example, 3605 seconds gives
                // only the hour part and "05" seconds, with no day or minute text.
                if (nDay >= 1)
                {
                    remainTimeStr += nDay.ToString() + PromptString.cMSCDay;
                }

                if (nHour >= 1)
                {
                    remainTimeStr += nHour.ToString() + PromptString.cMSCHour;
                }

                if (nMinute >= 1)
                {
                    remainTimeStr += nMinute.ToString() + PromptString.cMSCMinite;
                }

                if (nSecond >= 0)
                {
                    str_SecondEnd = nSecond.ToString() + PromptString.cMSCSecond;
                    // Seconds from 0 to 9 get a leading "0" ahead of the digit and its label, so 0
                    // seconds shows as "00" followed by the second label.
                    if (nSecond <= 9)
                    {
                        remainTimeStr += "0" + str_SecondEnd;
                    }
                    else
                    {
                        remainTimeStr += str_SecondEnd;
                    }
                }

                return remainTimeStr;
            }
            else
            {
                return "";
            }

        }

        /// <summary>
        /// Builds the effect text for a consumable from its definition alone, with no item
        /// instance. Use counts therefore come from the definition's mDurationMax and never from
        /// what is left on a particular item. SubType values not handled below give an empty
        /// string.
        /// </summary>
        private string tip_make_dissipative1(InterItemDef item_define)
        {
            string tipContent = "";
            // Subtypes 1, 2 and 7 use the plain HP and MP restore labels. Subtypes 4, 5 and 8 use
            // the K variants of the same labels, and the rest of the output is built the same way.
            switch (item_define.SubType)
            {
                case 1:
                case 2:
                case 7:
                    // Restore lines are shown only for positive changes, so a definition with
                    // HPChange of 0 shows only the MP line, or nothing.
                    if (item_define.HPChange > 0)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemHPRevo) + makespan("i_value_base", item_define.HPChange.ToString());
                    }

                    if (item_define.MPChange > 0)
                    {
                        // The "<br>" goes in only when the HP line already exists, so the MP line
                        // never starts with a blank break.
                        if (tipContent.Length > 0)
                        {
                            tipContent += "<br>";
                        }

                        tipContent += makespan("i_domain_base", PromptString.cItemMPRevo) + makespan("i_value_base", item_define.MPChange.ToString());
                    }

                    // A use count is shown only when mDurationMax is above 1, so single-use
                    // consumables show no count line. The count is appended straight after any
                    // restore text.
                    if (item_define.mDurationMax > 1)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemCanUse) + makespan("i_value_base", item_define.mDurationMax.ToString()) + makespan("i_domain_base", PromptString.cItemCi);
                    }
                    break;

                case 4:
                case 5:
                case 8:
                    if (item_define.HPChange > 0)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemHPRevoK) + makespan("i_value_base", item_define.HPChange.ToString());
                    }

                    if (item_define.MPChange > 0)
                    {
                        if (tipContent.Length > 0)
                        {
                            tipContent += "<br>";
                        }

                        tipContent += makespan("i_domain_base", PromptString.cItemMPRevoK) + makespan("i_value_base", item_define.MPChange.ToString());
                    }

                    if (item_define.mDurationMax > 1)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemCanUse) + makespan("i_value_base", item_define.mDurationMax.ToString()) + makespan("i_domain_base", PromptString.cItemCi);
                    }
                    break;

                case 9:
                    // The mItemDesp2 definition map is read while holding a lock on the map
                    // itself, so other code that locks the same object cannot run alongside
                    // ContainsKey and the indexer.
                    lock (mItemDesp2)
                    {
                        // A package (subtype 9) shows the name of the definition it contains,
                        // found by ZipType, and how many it holds. If ZipType is not in the map,
                        // the effect text stays empty.
                        if (mItemDesp2.ContainsKey(item_define.ZipType))
                        {
                            InterItemDef zipped_item_define = mItemDesp2[item_define.ZipType];
                            tipContent += makespan("i_domain_base", PromptString.cItemTipContent) + makespan("i_value_base", zipped_item_define.mName);
                            tipContent += "<br>" + makespan("i_domain_base", PromptString.cItemTipNumber) + makespan("i_value_base", item_define.ZipNumber.ToString());
                        }
                    }
                    break;

                case 10:
                    // Subtype 10 reuses HPChange as the value for a different label, and shows it
                    // even when it is zero or negative.
                    tipContent += makespan("i_domain_base", PromptString.cItemTipDownPK) + makespan("i_value_base", item_define.HPChange.ToString());
                    break;

                case 11:
                    // Subtype 11 puts mAC as a number between a literal prefix and the
                    // per-interval label. It then shows mHpRecover, and the next line shows
                    // mMpRecover, each followed by a unit label.
                    tipContent += makespan("i_domain_base", "每" + item_define.mAC.ToString() + PromptString.cItemTipHPRevoPSec) + makespan("i_value_base", item_define.mHpRecover.ToString()) + makespan("i_domain_base", PromptString.cItemTipDian);
                    tipContent += "<br>" + makespan("i_domain_base", "每" + item_define.mAC.ToString() + PromptString.cItemTipMPRevoPSec) + makespan("i_value_base", item_define.mMpRecover.ToString()) + makespan("i_domain_base", PromptString.cItemTipDian);
                    break;

                case 13:
                    // Subtype 13 shows mAC as a percentage. For example, mAC of 15 gives "15%".
                    tipContent += makespan("i_domain_base", PromptString.cItemTipAddProb) + makespan("i_value_base", item_define.mAC.ToString() + "%");
                    break;
                case 3:
                // Subtypes 3 and 30 show only the use count, and only when it is above 1.
                case 30:
                    if (item_define.mDurationMax > 1)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemCanUse) + makespan("i_value_base", item_define.mDurationMax.ToString()) + makespan("i_domain_base", PromptString.cItemCi);
                    }
                    break;

                // Subtypes 6 and 12, and any other value, add no text, so the method returns an
                // empty string for them.
                case 6:
                    break;

                case 12:
                    break;

                default:
                    break;
            }

            return tipContent;
        }

        /// <summary>
        /// The instance version of tip_make_dissipative1. Where the item still holds uses, its own
        /// mDuration and mZipNum set the remaining count, and the definition's capacity is only a
        /// fallback. It also handles subtype 20, which the definition-only version lacks.
        /// </summary>
        private string tip_make_dissipative(InterItem item, InterItemDef item_define)
        {
            string tipContent = "";
            switch (item_define.SubType)
            {
                case 1:
                case 2:
                case 7:
                    if (item_define.HPChange > 0)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemHPRevo) + makespan("i_value_base", item_define.HPChange.ToString());
                    }

                    if (item_define.MPChange > 0)
                    {
                        if (tipContent.Length > 0)
                        {
                            tipContent += "<br>";
                        }

                        tipContent += makespan("i_domain_base", PromptString.cItemMPRevo) + makespan("i_value_base", item_define.MPChange.ToString());
                    }

                    // Remaining uses are the current stack's mDuration plus a full mDuraMax for
                    // every other stacked unit. For example, mDuration 3, mDuraMax 5 and mZipNum 4
                    // give 3 + 5 × 3 = 18.
                    if (item.mDuration > 1)
                    {
                        if (tipContent.Length > 0)
                        {
                            tipContent += "<br>";
                        }

                        tipContent += makespan("i_domain_base", PromptString.cItemStellUse) + makespan("i_value_base", (item.mDuration + item.mDuraMax * (item.mZipNum - 1)).ToString()) + makespan("i_domain_base", PromptString.cItemCi);
                    }
                    else if (item.mDuration <= 0 && item_define.mDurationMax > 1)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemCanUse) + makespan("i_value_base", item_define.mDurationMax.ToString()) + makespan("i_domain_base", PromptString.cItemCi);
                    }
                    break;

                case 4:
                case 5:
                case 8:
                    if (item_define.HPChange > 0)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemHPRevoK) + makespan("i_value_base", item_define.HPChange.ToString());
                    }

                    if (item_define.MPChange > 0)
                    {
                        if (tipContent.Length > 0)
                        {
                            tipContent += "<br>";
                        }

                        tipContent += makespan("i_domain_base", PromptString.cItemMPRevoK) + makespan("i_value_base", item_define.MPChange.ToString());
                    }

                    if (item.mDuration > 1)
                    {
                        if (tipContent.Length > 0)
                        {
                            tipContent += "<br>";
                        }

                        tipContent += makespan("i_domain_base", PromptString.cItemStellUse) + makespan("i_value_base", (item.mDuration + item.mDuraMax * (item.mZipNum - 1)).ToString()) + makespan("i_domain_base", PromptString.cItemCi);
                    }
                    else if (item.mDuration <= 0 && item_define.mDurationMax > 1)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemCanUse) + makespan("i_value_base", item_define.mDurationMax.ToString()) + makespan("i_domain_base", PromptString.cItemCi);
                    }
                    break;

                case 20:
                    // Subtype 20 shows the instance's raw mDuration under the gain label, with no
                    // check for zero and no unit suffix.
                    tipContent += makespan("i_domain_base", PromptString.cItemCanGet) + makespan("i_value_base", item.mDuration.ToString());
                    break;

                case 9:
                    // Same package lookup as the definition-only version, under the same lock on
                    // mItemDesp2.
                    lock (mItemDesp2)
                    {
                        if (mItemDesp2.ContainsKey(item_define.ZipType))
                        {
                            InterItemDef zipped_item_define = mItemDesp2[item_define.ZipType];
                            tipContent += makespan("i_domain_base", PromptString.cItemTipContent) + makespan("i_value_base", zipped_item_define.mName);
                            tipContent += "<br>" + makespan("i_domain_base", PromptString.cItemTipNumber) + makespan("i_value_base", item_define.ZipNumber.ToString());
                        }
                    }
                    break;

                case 10:
                    tipContent += makespan("i_domain_base", PromptString.cItemTipDownPK) + makespan("i_value_base", item_define.HPChange.ToString());
                    break;

                case 11:
                    tipContent += makespan("i_domain_base", "每" + item_define.mAC.ToString() + PromptString.cItemTipHPRevoPSec) + makespan("i_value_base", item_define.mHpRecover.ToString()) + makespan("i_domain_base", PromptString.cItemTipDian);
                    tipContent += "<br>" + makespan("i_domain_base", "每" + item_define.mAC.ToString() + PromptString.cItemTipMPRevoPSec) + makespan("i_value_base", item_define.mMpRecover.ToString()) + makespan("i_domain_base", PromptString.cItemTipDian);
                    break;

                case 13:
                    tipContent += makespan("i_domain_base", PromptString.cItemTipAddProb) + makespan("i_value_base", item_define.mAC.ToString() + "%");
                    break;

                case 3:
                case 30:
                    // Unlike subtypes 1/2/7 and 4/5/8, subtypes 3 and 30 show mDuration without
                    // adding the extra stacked units from mZipNum.
                    if (item.mDuration > 1)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemStellUse) + makespan("i_value_base", item.mDuration.ToString()) + makespan("i_domain_base", PromptString.cItemCi);
                    }
                    else if (item.mDuration <= 0 && item_define.mDurationMax > 1)
                    {
                        tipContent += makespan("i_domain_base", PromptString.cItemCanUse) + makespan("i_value_base", item_define.mDurationMax.ToString()) + makespan("i_domain_base", PromptString.cItemCi);
                    }
                    break;

                // These subtypes, and any value not listed, produce no effect text.
                case 6:
                    break;

                case 12:
                    break;

                case 14:
                    break;

                case 15:
                    break;

                case 16:
                    break;

                case 17:
                    break;

                case 18:
                    break;
                case 19:
                    break;

                default:
                    break;
            }

            return tipContent;
        }

        /// <summary>
        /// Builds the tooltip for a consumable as named sections. "Name", "Need", "Dissipative" and
        /// "Desp" are always present, and "SellPrice" is present only when sell_price is true. A
        /// section whose helper returns nothing is stored as an empty string, not left out.
        /// </summary>
        private Dictionary<string, string> ItemTipDissipative(InterItem item, InterItemDef item_define, bool sell_price)
        {
            Dictionary<string, string> tipContentDict = new Dictionary<string, string>();

            string tipContent = "";
            string tipTemp = "";
            tipContent = tip_make_name(item, item_define);
            tipContentDict.Add("Name", tipContent);

            tipContent = "";
            // The true argument is passed through to tip_make_need unchanged. Its effect lies in
            // that method.
            tipTemp = tip_make_need(item, item_define, true);
            if (tipTemp.Length > 0)
            {
                tipContent += tipTemp;
            }
            tipContentDict.Add("Need", tipContent);

            tipContent = "";
            tipTemp = tip_make_dissipative(item, item_define);
            if (tipTemp.Length > 0)
            {
                tipContent += tipTemp;
            }
            tipContentDict.Add("Dissipative", tipContent);

            tipContent = "";

            // Callers reading "SellPrice" must check for the key, because Dictionary.Add is
            // skipped entirely when sell_price is false.
            if (sell_price)
            {
                tipTemp = tip_make_sell_price(item, item_define);
                if (tipTemp.Length > 0)
                {
                    // The sell-price text, when present, starts with two "<br>" breaks so it sits
                    // apart from the section above it.
                    tipContent = tipContent + "<br><br>" + tipTemp;
                }
                tipContentDict.Add("SellPrice", tipContent);
                // tipContent is cleared after the sell-price entry so that the "Desp" entry starts
                // empty and does not repeat the price text.
                tipContent = "";
            }

            tipTemp = tip_make_desp(item_define);
            if (tipTemp.Length > 0)
            {
                // The description is stored after the cTipItemDescription label. When the
                // definition has no description, "Desp" is an empty string with no label.
                tipContent = tipContent + PromptString.cTipItemDescription + tipTemp;
            }
            tipContentDict.Add("Desp", tipContent);

            return tipContentDict;
        }

        /// <summary>
        /// Gives the upgrade-star line when mLevel is positive. The image file name ends in the
        /// level number, so level 3 picks the file ending "diamond3.png". A level of 0 or below
        /// gives an empty string.
        /// </summary>
        private string tip_make_upgrade_star(InterItem item)
        {
            string star_temp = "";

            if (item.mLevel > 0)
            {
                star_temp = "<img src='http://res.example/Res/data/u/diamond" + item.mLevel.ToString() + ".png' vspace='1' hspace='1' width='121' height='14' />";
            }

            if (star_temp.Length > 0)
            {
                return makespan("i_upgrade_star", star_temp);
            }

            return "";
        }

        /// <summary>
        /// Lists an item's gem slots, one entry per slot that the definition's mHoldType opens. For
        /// each slot it shows either the empty-slot text, or the gem's name and the stat bonus the
        /// gem gives. With no item instance it lists every open slot as empty. The result is
        /// wrapped in one i_upgrade_star span, or is empty when there are no slots to show.
        /// </summary>
        private string tip_make_gem_star(InterItem item, InterItemDef interItemDef)
        {
            string str_GemStarBase = "";
            string star_temp = "";
            // This run of spaces is put before every slot and bonus line as an indent.
            string strSpaceCount = "           ";

            if (null != item)
            {
                // Slots are listed only when at least one of the four stone fields is 0 or above.
                // If all four are negative, the result is empty even if the definition opens
                // slots.
                if (item.mStone1 >= 0 || item.mStone2 >= 0 || item.mStone3 >= 0 || item.mStone4 >= 0)
                {
                    // The stone fields are kept in slot order, so field i lines up with byte i of
                    // mHoldType.
                    int[] arrayStones = { item.mStone1, item.mStone2, item.mStone3, item.mStone4 };
                    List<int> listItemStone = new List<int>();

                    for (int i = 0; i < arrayStones.Length; i++)
                    {
                        // Multiplication binds tighter than shift, so this reads byte i (bits i*8
                        // to i*8+7) of mHoldType. A slot is open when that byte is 1 or more. For
                        // example, mHoldType 0x00000101 opens slots 0 and 1 only.
                        if (((interItemDef.mHoldType >> i * 8) & 0x000000FF) - 1 >= 0)
                        {
                            listItemStone.Add(arrayStones[i]);
                        }
                    }

                    lock (mItemDesp2)
                    {
                        for (int j = 0; j < listItemStone.Count; j++)
                        {
                            // A stone id of 0 is an empty slot. The last listed slot ends with one
                            // "<br>", and every earlier slot ends with three, which leaves room
                            // between entries.
                            if (listItemStone[j] == 0)
                            {
                                if (j == listItemStone.Count - 1)
                                {
                                    str_GemStarBase = str_GemStarBase + strSpaceCount + PromptString.cItemNullGemStone + "<br>";

                                }
                                else
                                {
                                    str_GemStarBase = str_GemStarBase + strSpaceCount + PromptString.cItemNullGemStone + "<br><br><br>";
                                }

                            }
                            else
                            {
                                // A non-zero stone id that is not in mItemDesp2 adds nothing for
                                // that slot, not even a line break.
                                if (mItemDesp2.ContainsKey(listItemStone[j]))
                                {
                                    InterItemDef stoneDef = mItemDesp2[listItemStone[j]];
                                    // A found definition that is not a gemstone type adds only the
                                    // cItemOneGemStone text, followed by the "<br>" appended
                                    // below.
                                    if (InterItemDef.IsGemStone(stoneDef.mTypeID))
                                    {
                                        star_temp = stoneDef.mName;
                                        str_GemStarBase = str_GemStarBase + strSpaceCount + star_temp + "<br>";
                                        // The gem's strength is stored in mDurationMax as
                                        // thousandths plus one, and the integer subtraction
                                        // happens before the float division. For example, 51 gives
                                        // (51 - 1) / 1000 = 0.05, shown as "+5%". A value of 1 or
                                        // less gives no bonus lines.
                                        float fTemp = (stoneDef.mDurationMax - 1) / 1000f;
                                        if (fTemp > 0)
                                        {
                                            // The gem's SubType minus 100 picks the stat: 0 is max
                                            // HP and MP, 1 to 5 are the AC, MAC, DC, MC and SC
                                            // ranges. Any other subtype shows only the gem name.
                                            switch (stoneDef.SubType - 100)
                                            {
                                                case 0:
                                                    str_GemStarBase += makespan("i_domain_base", strSpaceCount + PromptString.cItemTipMaxHp + ": ");
                                                    str_GemStarBase += makespan("i_domain_base", "+" + (fTemp * 100f).ToString() + "%");
                                                    // The bonus in brackets is the item's strengthened
                                                    // value plus the definition's base, times the
                                                    // fraction, then cut toward zero by the int cast.
                                                    // For example, (20 + 180) × 0.05 gives 10.
                                                    str_GemStarBase += makespan("i_domain_base", "（" + ((int)((item.mStrongHp + interItemDef.mMaxHp) * fTemp)).ToString() + "）");
                                                    str_GemStarBase += "\n";
                                                    str_GemStarBase += makespan("i_domain_base", strSpaceCount + PromptString.cItemTipMaxMp + ": ");
                                                    str_GemStarBase += makespan("i_domain_base", "+" + (fTemp * 100f).ToString() + "%");
                                                    str_GemStarBase += makespan("i_domain_base", "（" + ((int)((item.mStrongMp + interItemDef.mMaxMp) * fTemp)).ToString() + "）");
                                                    break;

                                                case 1:
                                                    str_GemStarBase += makespan("i_domain_base", strSpaceCount + PromptString.cItemTipActivateAC + ": ");
                                                    str_GemStarBase += makespan("i_domain_base", "+" + (fTemp * 100f).ToString() + "%");
                                                    // Range stats apply the same fraction to the low end
                                                    // and the high end separately. For example, low 12
                                                    // and high 30 at 0.05 give 0 (12 × 0.05 = 0.6, cut
                                                    // to 0) and 1 (30 × 0.05 = 1.5, cut to 1).
                                                    str_GemStarBase += makespan("i_domain_base", "（" + ((int)((item.mStrongAc + interItemDef.mAC) * fTemp)).ToString() + "-");
                                                    str_GemStarBase += makespan("i_domain_base", ((int)((item.mStrongAcMax + interItemDef.mACMax) * fTemp)).ToString() + "）");
                                                    break;

                                                case 2:
                                                    str_GemStarBase += makespan("i_domain_base", strSpaceCount + PromptString.cItemTipActivateMAC + ": ");
                                                    str_GemStarBase += makespan("i_domain_base", "+" + (fTemp * 100f).ToString() + "%");
                                                    str_GemStarBase += makespan("i_domain_base", "（" + ((int)((item.mStrongMac + interItemDef.mMAC) * fTemp)).ToString() + "-");
                                                    str_GemStarBase += makespan("i_domain_base", ((int)((item.mStrongMacMax + interItemDef.mMACMax) * fTemp)).ToString() + "）");
                                                    break;

                                                case 3:
                                                    str_GemStarBase += makespan("i_domain_base", strSpaceCount + PromptString.cItemTipActivateDC + ": ");
                                                    str_GemStarBase += makespan("i_domain_base", "+" + (fTemp * 100f).ToString() + "%");
                                                    str_GemStarBase += makespan("i_domain_base", "（" + ((int)((item.mStrongDc + interItemDef.mDC) * fTemp)).ToString() + "-");
                                                    str_GemStarBase += makespan("i_domain_base", ((int)((item.mStrongDcMax + interItemDef.mDCMax) * fTemp)).ToString() + "）");
                                                    break;

                                                case 4:
                                                    str_GemStarBase += makespan("i_domain_base", strSpaceCount + PromptString.cItemTipActivateMC + ": ");
                                                    str_GemStarBase += makespan("i_domain_base", "+" + (fTemp * 100f).ToString() + "%");
                                                    str_GemStarBase += makespan("i_domain_base", "（" + ((int)((item.mStrongMc + interItemDef.mMC) * fTemp)).ToString() + "-");
                                                    str_GemStarBase += makespan("i_domain_base", ((int)((item.mStrongMcMax + interItemDef.mMCMax) * fTemp)).ToString() + "）");
                                                    break;

                                                case 5:
                                                    str_GemStarBase += makespan("i_domain_base", strSpaceCount + PromptString.cItemTipActivateSC + ": ");
                                                    str_GemStarBase += makespan("i_domain_base", "+" + (fTemp * 100f).ToString() + "%");
                                                    str_GemStarBase += makespan("i_domain_base", "（" + ((int)((item.mStrongSc + interItemDef.mSC) * fTemp)).ToString() + "-");
                                                    str_GemStarBase += makespan("i_domain_base", ((int)((item.mStrongScMax + interItemDef.mSCMax) * fTemp)).ToString() + "）");
                                                    break;
                                                default:
                                                    break;

                                            }
                                        }

                                        // An extra break is added after every gem entry except the
                                        // last one. Subtype 100 is not given this break.
                                        if ((j < listItemStone.Count - 1) && stoneDef.SubType - 100 != 0)
                                        {
                                            str_GemStarBase += "<br>";
                                        }
                                    }
                                    else
                                    {
                                        str_GemStarBase += PromptString.cItemOneGemStone;
                                    }

                                    // Every slot whose stone id was found in mItemDesp2 ends with
                                    // this break, whether or not it was a gemstone.
                                    str_GemStarBase += "<br>";

                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no item instance, every slot that mHoldType opens gets the literal
                // placeholder text, using the same break pattern as empty slots above: one "<br>"
                // for the last slot, three for the others.
                List<int> listItemStone = new List<int>();

                for (int i = 0; i < 4; i++)
                {
                    if (((interItemDef.mHoldType >> i * 8) & 0x000000FF) - 1 >= 0)
                    {
                        listItemStone.Add(0);
                    }
                }

                lock (mItemDesp2)
                {
                    for (int j = 0; j < listItemStone.Count; j++)
                    {
                        if (listItemStone[j] == 0)
                        {
                            if (j == listItemStone.Count - 1)
                            {
                                str_GemStarBase = str_GemStarBase + strSpaceCount + "未镶嵌宝石<br>";

                            }
                            else
                            {
                                str_GemStarBase = str_GemStarBase + strSpaceCount + "未镶嵌宝石<br><br><br>";
                            }
                        }
                    }
                }
            }

            // The whole slot listing goes into one i_upgrade_star span. If no slot produced text,
            // the result is an empty string, not an empty span.
            if (str_GemStarBase.Length > 0)
            {
                return makespan("i_upgrade_star", str_GemStarBase);
            }

            return "";
        }

        /// <summary>
        /// Writes a min-max stat line as "domain: min(+min_add)-max(+_add)(+plus)". Each bonus is
        /// shown only when positive and uses the i_value_add style. For example, min 5, max 10 and
        /// plus 3 give "domain: 5-10(+3)".
        /// </summary>
        private string tip_make_equip_base_base(string domain, int min, int min_add, int max, int _add, int plus, string useColor)
        {
            string tipContent = "";
            // The line is left out only when min is not positive, max + _add is not positive, and
            // plus is not positive. A range of 0-0 with no bonus therefore gives an empty string.
            if (min > 0 || (max + _add) > 0 || plus > 0)
            {
                tipContent = makespan(useColor, domain + ": ");
                tipContent += makespan(useColor, min.ToString());
                if (min_add > 0)
                {
                    tipContent += makespan("i_value_add", "(+" + min_add.ToString() + ")");
                }

                tipContent += makespan(useColor, "-" + max.ToString());
                if (_add > 0)
                {
                    tipContent += makespan("i_value_add", "(+" + _add.ToString() + ")");
                }

                if (plus > 0)
                {
                    tipContent += makespan("i_value_add", "(+" + plus.ToString() + ")");
                }
            }

            return tipContent;
        }

        /// <summary>
        /// A variant that shows both bonuses together in one "(min_add-_add)" span with the literal
        /// style "f29e0e", placed after the plain range. For example, 5-10 with bonuses 1 and 2
        /// gives "5-10(1-2)".
        /// </summary>
        private string tip_make_equipment_base_base(string domain, int min, int min_add, int max, int _add, string useColor)
        {
            string tipContent = "";
            if (min > 0 || (max + _add) > 0)
            {
                tipContent = makespan(useColor, domain + ": ");
                tipContent += makespan(useColor, min.ToString());
                tipContent += makespan(useColor, "-");
                tipContent += makespan(useColor, max.ToString());
                // The bracket appears when either bonus is positive, so a zero bonus shows as 0
                // inside it, for example "(0-2)".
                if (min_add > 0 || _add > 0)
                {
                    tipContent += makespan("f29e0e", "(" + min_add.ToString() + "-" + _add.ToString() + ")");
                }
            }

            return tipContent;
        }

        /// <summary>
        /// Writes a min-max stat line coloured against Contrast, a comparison value that is checked
        /// against max only. If max is below Contrast, the whole value text is plain and goes in a
        /// single i_need_fail span. Otherwise the min and max use i_need_ok, or useColor when max
        /// equals Contrast or Contrast is 0 or below.
        /// </summary>
        private string tip_make_equip_contrastColor(string domain, int min, int min_add, int max, int _add, int plus, float Contrast, string useColor)
        {
            string tipContent = "";
            bool b_isLow = false;
            string myColor = "i_need_ok";
            if (min > 0 || (max + _add) > 0 || plus > 0)
            {
                // For example, with Contrast 12, a max of 10 is marked low and a max of 15 keeps
                // the i_need_ok colour. The min value and the bonuses play no part in this test.
                if (max < Contrast)
                    b_isLow = true;

                if (max == Contrast || Contrast <= 0)
                    myColor = useColor;

                // In the low branch the bonuses are plain text inside the i_need_fail span, not
                // separate i_value_add spans. The colour of the whole value therefore shows that
                // it is below the comparison.
                if (b_isLow)
                {
                    tipContent += min.ToString();
                    if (min_add > 0)
                    {
                        tipContent = tipContent + "(+" + min_add.ToString() + ")";
                    }

                    tipContent += "-";
                    tipContent += max.ToString();
                    if (_add > 0)
                    {
                        tipContent = tipContent + "(+" + _add.ToString() + ")";
                    }

                    if (plus > 0)
                    {
                        tipContent = tipContent + "(+" + plus.ToString() + ")";
                    }

                    tipContent = makespan("i_need_fail", tipContent);
                }
                else
                {
                    tipContent += makespan(myColor, min.ToString());
                    if (min_add > 0)
                    {
                        tipContent += makespan("i_value_add", "(+" + min_add.ToString() + ")");
                    }

                    tipContent += makespan(myColor, "-" + max);
                    if (_add > 0)
                    {
                        tipContent += makespan("i_value_add", "(+" + _add.ToString() + ")");
                    }

                    if (plus > 0)
                    {
                        tipContent += makespan("i_value_add", "(+" + plus.ToString() + ")");
                    }
                }

                // The domain label always uses useColor and is put in front after the value text
                // is built, whichever colour the value got.
                tipContent = makespan(useColor, domain + ": ") + tipContent;
            }

            return tipContent;
        }

        /// <summary>
        /// The single-value form of the contrast colouring. It compares the total _value + _add
        /// against Contrast, so with Contrast 8, a total of 5 + 2 = 7 is shown as failing. The plus
        /// and washadd amounts are added together into one bracketed bonus with the same unit.
        /// </summary>
        private string tip_make_equip_base_adv_contrastColor(string useColor, string domain, int _value, int _add, float Contrast, string unit = "", int plus = 0, int washadd = 0)
        {
            string tipContent = "";
            bool b_isLow = false;
            string myColor = "i_need_ok";
            // A total of 0 or below gives an empty string, so negative bonuses that cancel the
            // base hide the line.
            if ((_value + _add) > 0)
            {
                if ((_value + _add) < Contrast)
                    b_isLow = true;

                if ((_value + _add) == Contrast || Contrast <= 0)
                    myColor = useColor;

                if (b_isLow)
                {
                    // When _add is positive, the total is shown and not the base. For example,
                    // _value 5 and _add 2 show "+7".
                    if (_add > 0)
                    {
                        tipContent = "+" + (_value + _add).ToString() + unit;
                    }
                    else
                    {
                        tipContent = "+" + _value.ToString() + unit;
                    }

                    if (plus > 0 || washadd > 0)
                        tipContent = tipContent + "(+" + (plus + washadd).ToString() + unit + ")";

                    tipContent = makespan("i_need_fail", tipContent);
                }
                else
                {
                    // When not low, a positive _add shows the total in i_value_add. Otherwise the
                    // base value uses the colour picked above.
                    if (_add > 0)
                    {
                        tipContent += makespan("i_value_add", "+" + (_value + _add).ToString() + unit);
                    }
                    else
                    {
                        tipContent += makespan(myColor, "+" + _value.ToString() + unit);
                    }

                    if (plus > 0 || washadd > 0)
                    {
                        tipContent += makespan("i_value_add", "(+" + (plus + washadd).ToString() + unit + ")");
                    }
                }

                tipContent = makespan(useColor, domain + ": ") + tipContent;
            }

            return tipContent;
        }

        /// <summary>
        /// Same as tip_make_equip_base_adv_contrastColor, with two differences: a total of exactly
        /// 0 still gives a line, and an _add of 0 counts as added. So _value 0 and _add 0 show "+0"
        /// in the added-value style.
        /// </summary>
        private string tip_make_equip_base_adv_contrastColor_for_luck_weapon(string useColor, string domain, int _value, int _add, float Contrast, string unit = "", int plus = 0, int washadd = 0)
        {
            string tipContent = "";
            bool b_isLow = false;
            string myColor = "i_need_ok";
            if ((_value + _add) >= 0)
            {
                if ((_value + _add) < Contrast)
                    b_isLow = true;

                if ((_value + _add) == Contrast || Contrast <= 0)
                    myColor = useColor;

                if (b_isLow)
                {
                    if (_add > -1)
                    {
                        tipContent = "+" + (_value + _add).ToString() + unit;
                    }
                    else
                    {
                        tipContent = "+" + _value.ToString() + unit;
                    }

                    if (plus > 0 || washadd > 0)
                        tipContent = tipContent + "(+" + (plus + washadd).ToString() + unit + ")";

                    tipContent = makespan("i_need_fail", tipContent);
                }
                else
                {
                    if (_add > -1)
                    {
                        tipContent += makespan("i_value_add", "+" + (_value + _add).ToString() + unit);
                    }
                    else
                    {
                        tipContent += makespan(myColor, "+" + _value.ToString() + unit);
                    }

                    if (plus > 0 || washadd > 0)
                    {
                        tipContent += makespan("i_value_add", "(+" + (plus + washadd).ToString() + unit + ")");
                    }
                }

                tipContent = makespan(useColor, domain + ": ") + tipContent;
            }

            return tipContent;
        }

        /// <summary>
        /// Writes a "+value" stat line in useColor with no comparison. When _add is positive the
        /// total takes the i_value_add style, and plus + washadd goes in brackets after it. A total
        /// of 0 or below gives an empty string.
        /// </summary>
        private string tip_make_equip_base_adv(string useColor, string domain, int _value, int _add, string unit = "", int plus = 0, int washadd = 0)
        {
            string tipContent = "";
            if ((_value + _add) > 0)
            {
                tipContent = makespan(useColor, domain + ": ");
                if (_add > 0)
                {
                    tipContent += makespan("i_value_add", "+" + (_value + _add).ToString() + unit);
                }
                else
                {
                    tipContent += makespan(useColor, "+" + _value.ToString() + unit);
                }

                if (plus > 0 || washadd > 0)
                {
                    tipContent += makespan("i_value_add", "(+" + (plus + washadd).ToString() + unit + ")");
                }
            }

            return tipContent;
        }

        /// <summary>
        /// The luck variant of tip_make_equip_base_adv: it keeps a total of 0 and treats any _add
        /// of 0 or more as added. So _value 0 and _add 0 show "+0" in i_value_add.
        /// </summary>
        private string tip_make_equip_base_adv_for_luck_weapon(string useColor, string domain, int _value, int _add, string unit = "", int plus = 0, int washadd = 0)
        {
            string tipContent = "";
            if ((_value + _add) >= 0)
            {
                tipContent = makespan(useColor, domain + ": ");
                if (_add > -1)
                {
                    tipContent += makespan("i_value_add", "+" + (_value + _add).ToString() + unit);
                }
                else
                {
                    tipContent += makespan(useColor, "+" + _value.ToString() + unit);
                }

                if (plus > 0 || washadd > 0)
                {
                    tipContent += makespan("i_value_add", "(+" + (plus + washadd).ToString() + unit + ")");
                }
            }

            return tipContent;
        }

        /// <summary>
        /// Unlike tip_make_equip_base_adv, this keeps the base value and the bonus apart. For
        /// example, _value 5 and _add 2 give "+5" in useColor, then "(+2)" in the literal style
        /// "f29e0e". plus + washadd gets its own bracket in that style.
        /// </summary>
        private string tip_make_equipment_base_adv(string useColor, string domain, int _value, int _add, string unit = "", int plus = 0, int washadd = 0)
        {
            string tipContent = "";
            if ((_value + _add) > 0)
            {
                tipContent = makespan(useColor, domain + ": ");
                if (_add > 0)
                {
                    tipContent += makespan(useColor, "+" + _value.ToString() + unit);
                    tipContent += makespan("f29e0e", "(+" + _add.ToString() + unit + ")");
                }
                else
                {
                    tipContent += makespan(useColor, "+" + _value.ToString() + unit);
                }

                if (plus > 0 || washadd > 0)
                {
                    tipContent += makespan("f29e0e", "(+" + (plus + washadd).ToString() + unit + ")");
                }
            }

            return tipContent;
        }

        /// <summary>
        /// Joins three label parts and two values in turn, as label, value, label, value, label. If
        /// either value is 0 or below, the result is an empty string.
        /// </summary>
        private string tip_make_euqip_base_adv_2_param(string param1, int value1, string param2, int value2, string param3)
        {
            string strTemp = "";
            if (value1 > 0 && value2 > 0)
            {
                strTemp = makespan("i_domain_adv", param1) + makespan("i_value_base", value1.ToString()) + makespan("i_domain_adv", param2) + makespan("i_value_base", value2.ToString()) + makespan("i_domain_adv", param3);
            }

            return strTemp;
        }

        /// <summary>
        /// Gives "domain:total" as plain text with no span markup. With ChangeColor set it always
        /// returns the line, even when the total is 0 or negative. Without it, the line appears
        /// only for a positive total.
        /// </summary>
        private string tip_make_equip_base_Effectiveness(string domain, int _value, int _add, int contrast_value, int contrast_add, bool ChangeColor)
        {
            string tipContent = "";

            if (ChangeColor)
            {
                tipContent = domain + ":" + (_value + _add).ToString();
                return tipContent;
            }

            if ((_value + _add) > 0)
            {
                tipContent = domain + ":" + (_value + _add).ToString();
            }

            return tipContent;
        }

        /// <summary>
        /// Gives the combat-effectiveness line. Both branches pass 0 as the base and the item's
        /// mComat_effectiveness as the bonus, and they differ only in the comparison arguments
        /// passed. When ChangeColor is true, the line appears even for a value of 0.
        /// </summary>
        private string tip_make_equip_ComatEffectiveness(InterItem item, InterItemDef item_define, InterItem item_Icontrast, InterItemDef item_contrast, bool ChangeColor)
        {
            string tipContent = "";
            string strMergeContent = "";

            // The first branch needs ChangeColor and both comparison objects. If either one is
            // null, the else branch runs, still passing ChangeColor through unchanged.
            if (ChangeColor && item_Icontrast != null && item_contrast != null)
            {
                tipContent = tip_make_equip_base_Effectiveness(PromptString.cItemTipPower, 0, item.mComat_effectiveness, item_Icontrast.mComat_effectiveness, 0, ChangeColor);
                if ((tipContent.Length > 0))
                {
                    if (strMergeContent.Length > 0)
                    {
                        strMergeContent += "<br>";
                    }
                    strMergeContent += tipContent;
                }
            }
            else
            {
                tipContent = tip_make_equip_base_Effectiveness(PromptString.cItemTipPower, 0, item.mComat_effectiveness, 0, 0, ChangeColor);
                if ((tipContent.Length > 0))
                {
                    if (strMergeContent.Length > 0)
                    {
                        strMergeContent += "<br>";
                    }
                    strMergeContent += tipContent;
                }
            }

            return strMergeContent;
        }
    }
}
