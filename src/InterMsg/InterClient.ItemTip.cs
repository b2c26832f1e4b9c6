using System.Collections.Generic;

namespace InterMsg
{
    public partial class InterClient
    {
        // Item definitions by type id; read and written under a lock on the dictionary itself.
        public Dictionary<int, InterItemDef> mItemDesp2 = new Dictionary<int, InterItemDef>();
        // Suit sets by set key (SubType - 100000): name, iAllSetNum, equipSize, equipIDList, iSize
        // and paramlist (suitNum, size, strAttribs, iValue).
        public Dictionary<int, Dictionary<string, object>> mSuitSetDesp = new Dictionary<int, Dictionary<string, object>>();
        public CharObjInfo mMainCharacter = new CharObjInfo();
        public InterMap mMap = new InterMap();
        // Strengthen bonuses by equip-window slot key, for the main character and for an inspected
        // target (null until one is inspected).
        public Dictionary<int, InterEquipWindow> mEquipWindow = new Dictionary<int, InterEquipWindow>();
        public Dictionary<int, InterEquipWindow> mTargetEquipWindow;
        // Per job: slot key -> (strengthen level -> bonus).
        public Dictionary<int, Dictionary<int, int>> SoldiersStrengthen = new Dictionary<int, Dictionary<int, int>>();
        public Dictionary<int, Dictionary<int, int>> MasterStrengthen = new Dictionary<int, Dictionary<int, int>>();
        public Dictionary<int, Dictionary<int, int>> PriestsStrengthen = new Dictionary<int, Dictionary<int, int>>();
        public int mMaxMagicAnti = 10;

        private string makespan(string cls, string text)
        {
            return "<span class='" + cls + "'>" + text + "</span>";
        }

        /// <summary>
        /// The name in its quality's style.
        /// </summary>
        private string tip_make_name(InterItem item, InterItemDef item_define)
        {
            return makespan("i_quality" + item_define.mQuality.ToString(), item_define.mName);
        }

        /// <summary>
        /// The level requirement, or empty when there is none. With ChangeColor it is coloured by
        /// whether the main character meets it.
        /// </summary>
        private string tip_make_need(InterItem item, InterItemDef item_define, bool ChangeColor)
        {
            if (item_define.mNeedLevel <= 0)
            {
                return "";
            }

            string cls = "i_need_base";
            if (ChangeColor)
            {
                cls = mMainCharacter.mLevel >= item_define.mNeedLevel ? "i_need_ok" : "i_need_fail";
            }
            return makespan(cls, PromptString.cItemTipNeedLevel + item_define.mNeedLevel.ToString());
        }

        /// <summary>
        /// The price of the whole stack, or empty for an item that cannot be sold.
        /// </summary>
        private string tip_make_sell_price(InterItem item, InterItemDef item_define)
        {
            int price = item_define.mPrice * (item == null ? 1 : item.mZipNum);
            if (price <= 0)
            {
                return "";
            }
            return makespan("i_domain_base", PromptString.cItemTipSellPrice) + makespan("i_value_base", price.ToString());
        }

        private string tip_make_desp(InterItemDef item_define)
        {
            if (string.IsNullOrEmpty(item_define.mDesp))
            {
                return "";
            }
            return makespan("i_desp", item_define.mDesp);
        }

        private static string join_line(string text, string line)
        {
            if (line.Length == 0)
            {
                return text;
            }
            return text.Length > 0 ? text + "<br>" + line : line;
        }

        /// <summary>
        /// The tooltip of an item, or of a type id alone when item is null, as HTML sections by
        /// key. A consumable gives the ItemTipDissipative keys (from the definition alone when there
        /// is no item). Equipment gives Name, Need, Base, Adv, Power, Jiping, Upgrade, Plus,
        /// Strengthen, Suit, Gem, Star, Validation, SellPrice (when asked) and Desp, the stat lines
        /// coloured against contrast, a worn item, when one is given. A type id with no definition
        /// gives no sections.
        /// </summary>
        public Dictionary<string, string> MakeItemTip(InterItem item, int typeID, bool sell_price, InterItem contrast = null)
        {
            Dictionary<string, string> tip = new Dictionary<string, string>();
            InterItemDef def;
            InterItemDef cdef = null;
            lock (mItemDesp2)
            {
                if (!mItemDesp2.TryGetValue(typeID, out def))
                {
                    return tip;
                }
                if (contrast != null)
                {
                    mItemDesp2.TryGetValue(contrast.mTypeID, out cdef);
                }
            }

            if (!InterItemDef.IsEquipment(typeID))
            {
                if (item != null)
                {
                    return ItemTipDissipative(item, def, sell_price);
                }
                tip["Name"] = tip_make_name(null, def);
                tip["Need"] = tip_make_need(null, def, true);
                tip["Dissipative"] = tip_make_dissipative1(def);
                tip_make_price_desp(tip, null, def, sell_price);
                return tip;
            }

            bool compare = contrast != null && cdef != null;
            InterItem it = item ?? new InterItem();
            tip["Name"] = tip_make_name(item, def);
            tip["Need"] = tip_make_need(item, def, true);

            string[] domains = { PromptString.cItemTipAC, PromptString.cItemTipMAC, PromptString.cItemTipDC, PromptString.cItemTipMC, PromptString.cItemTipSC };
            string[] plusKeys = { "acm", "macm", "mdc", "mmc", "msc" };
            int[] mins = { def.mAC, def.mMAC, def.mDC, def.mMC, def.mSC };
            int[] maxs = { def.mACMax, def.mMACMax, def.mDCMax, def.mMCMax, def.mSCMax };
            int[] minAdds = { it.mStrongAc, it.mStrongMac, it.mStrongDc, it.mStrongMc, it.mStrongSc };
            int[] maxAdds = { it.mStrongAcMax, it.mStrongMacMax, it.mStrongDcMax, it.mStrongMcMax, it.mStrongScMax };
            int[] contrastMaxs = compare ? new[] { cdef.mACMax, cdef.mMACMax, cdef.mDCMax, cdef.mMCMax, cdef.mSCMax } : null;
            string text = "";
            for (int i = 0; i < domains.Length; i++)
            {
                int plus = item == null ? 0 : get_equip_plus_attr(item, def, plusKeys[i]);
                if (compare)
                {
                    text = join_line(text, tip_make_equip_contrastColor(domains[i], mins[i], minAdds[i], maxs[i], maxAdds[i], plus, contrastMaxs[i], "i_domain_base"));
                }
                else
                {
                    text = join_line(text, tip_make_equip_base_base(domains[i], mins[i], minAdds[i], maxs[i], maxAdds[i], plus, "i_domain_base"));
                }
            }
            tip["Base"] = text;

            string[] advDomains = { PromptString.cItemTipMaxHp, PromptString.cItemTipMaxMp };
            string[] advKeys = { "hp", "mp" };
            int[] advValues = { def.mMaxHp, def.mMaxMp };
            int[] advAdds = { it.mStrongHp, it.mStrongMp };
            int[] contrastValues = compare ? new[] { cdef.mMaxHp + contrast.mStrongHp, cdef.mMaxMp + contrast.mStrongMp } : null;
            text = "";
            for (int i = 0; i < advDomains.Length; i++)
            {
                int plus = item == null ? 0 : get_equip_plus_attr(item, def, advKeys[i]);
                if (compare)
                {
                    text = join_line(text, tip_make_equip_base_adv_contrastColor("i_domain_adv", advDomains[i], advValues[i], advAdds[i], contrastValues[i], "", plus));
                }
                else
                {
                    text = join_line(text, tip_make_equip_base_adv("i_domain_adv", advDomains[i], advValues[i], advAdds[i], "", plus));
                }
            }
            // A weapon always lists its luck, which comes from its open conditional bonuses.
            if (InterItemDef.IsWeapon(typeID))
            {
                int luck = item == null ? 0 : get_equip_plus_attr(item, def, "luck");
                if (compare)
                {
                    text = join_line(text, tip_make_equip_base_adv_contrastColor_for_luck_weapon("i_domain_adv", PromptString.cItemTipLuck, 0, luck, get_equip_plus_attr(contrast, cdef, "luck")));
                }
                else
                {
                    text = join_line(text, tip_make_equip_base_adv_for_luck_weapon("i_domain_adv", PromptString.cItemTipLuck, 0, luck));
                }
            }
            tip["Adv"] = text;

            // The parts below describe an instance; a type id alone has none of them.
            tip["Power"] = item == null ? "" : tip_make_equip_ComatEffectiveness(item, def, contrast, cdef, compare);
            tip["Jiping"] = item == null ? "" : tip_make_equip_jiping(item, def);
            tip["Upgrade"] = item == null ? "" : tip_make_equip_upgrade(item, def);
            tip["Plus"] = item == null ? "" : tip_make_equip_plus_all(item, def);
            tip["Strengthen"] = item == null ? "" : tip_make_equip_plus_all_AF(item, def, item.mLevel, 0);
            tip["Suit"] = tip_make_equip_suit(def, -1);
            tip["Gem"] = tip_make_gem_star(item, def);
            tip["Star"] = item == null ? "" : tip_make_upgrade_star(item);
            tip["Validation"] = item == null ? "" : tip_make_validation(item);
            tip_make_price_desp(tip, item, def, sell_price);
            return tip;
        }

        /// <summary>
        /// SellPrice (only when asked) and Desp, laid out as ItemTipDissipative lays them out.
        /// </summary>
        private void tip_make_price_desp(Dictionary<string, string> tip, InterItem item, InterItemDef item_define, bool sell_price)
        {
            if (sell_price)
            {
                string price = tip_make_sell_price(item, item_define);
                tip["SellPrice"] = price.Length > 0 ? "<br><br>" + price : "";
            }
            string desp = tip_make_desp(item_define);
            tip["Desp"] = desp.Length > 0 ? PromptString.cTipItemDescription + desp : "";
        }
    }
}
