/*
 * Builds an InterClient by hand and checks the dictionary of HTML fragments that MakeItemTip
 * returns, keyed by section name. The client has a level-20 character of job 100 and gender 200, a
 * few item definitions, one three-piece suit, and equip-window and strengthen bonuses. MakeItemTip
 * takes an item instance or null, a type id, a flag that adds the SellPrice section, and
 * optionally a worn item to compare against. Assertions match span classes and texts inside the
 * fragments; no Scene is used.
 */
using System.Collections.Generic;
using InterMsg;
using Xunit;

public class ItemTipTests
{
    const int Potion = 1001, Sword = 10001, WornSword = 10002, Gem = 200001, Robe = 30001, FemaleRobe = 35001;

    static InterClient MakeClient()
    {
        InterClient client = new InterClient();
        client.mMainCharacter.mLevel = 20;
        client.mMainCharacter.mJob = 100;
        client.mMainCharacter.mGhostGender = 200;
        client.mItemDesp2[Potion] = new InterItemDef { mTypeID = Potion, mName = "金创药", SubType = 1, HPChange = 30, mDurationMax = 3, mNeedLevel = 5, mPrice = 7, mDesp = "恢复生命" };
        client.mItemDesp2[Sword] = new InterItemDef { mTypeID = Sword, mName = "屠龙", SubType = 100012, mDC = 5, mDCMax = 10, mMaxHp = 180, mHoldType = 0x0101, mPrice = 100 };
        client.mItemDesp2[WornSword] = new InterItemDef { mTypeID = WornSword, mName = "木剑", mDCMax = 12 };
        client.mItemDesp2[Gem] = new InterItemDef { mTypeID = Gem, mName = "红宝石", SubType = 103, mDurationMax = 51 };
        client.mItemDesp2[Robe] = new InterItemDef { mTypeID = Robe, mName = "布衣(男)", SubType = 100012 };
        client.mItemDesp2[FemaleRobe] = new InterItemDef { mTypeID = FemaleRobe, mName = "布衣(女)", SubType = 100012 };
        // Suit 12 lists the sword and both robes. Its tiers add dc 4 at two pieces and cr 125 at
        // three; the latter is shown below as 暴击率+12%.
        client.mSuitSetDesp[12] = new Dictionary<string, object>
        {
            ["name"] = "勇者套装", ["iAllSetNum"] = 3, ["equipSize"] = 3,
            ["equipIDList"] = new List<int> { Sword, Robe, FemaleRobe }, ["iSize"] = 2,
            ["paramlist"] = new List<Dictionary<string, object>>
            {
                new Dictionary<string, object> { ["suitNum"] = 2, ["size"] = 1, ["strAttribs"] = "dc", ["iValue"] = new List<int> { 4 } },
                new Dictionary<string, object> { ["suitNum"] = 3, ["size"] = 1, ["strAttribs"] = "cr", ["iValue"] = new List<int> { 125 } },
            },
        };
        // Both bonuses are keyed by 100, the character's mJob set above.
        client.mEquipWindow[100] = new InterEquipWindow { mAddDC = 3, mAddDCMax = 5 };
        client.SoldiersStrengthen[100] = new Dictionary<int, int> { [6] = 2 };
        return client;
    }

    static InterItem MakeSword()
    {
        // A sword at level 7 with one gem socketed. mRemainTime 90061 is 86400 + 3600 + 60 + 1
        // seconds, shown as 1天1小时1分01秒.
        return new InterItem { mTypeID = Sword, mPosition = -4, mLevel = 7, mStone1 = Gem, mStrongDc = 1, mStrongDcMax = 2, mAddDC = 2, mUpdDC = 3, mUpgradeCount = 3, mRemainTime = 90061, mComat_effectiveness = 88 };
    }

    [Fact]
    public void ConsumableTipWithAndWithoutInstance()
    {
        InterClient client = MakeClient();
        // Two stacked potions: with the sell flag the price 7 is doubled to 14, while the
        // type-only tip shows the base 7.
        InterItem potion = new InterItem { mTypeID = Potion, mDuration = 2, mDuraMax = 3, mZipNum = 2 };

        Dictionary<string, string> tip = client.MakeItemTip(potion, Potion, false);
        // Without the sell flag a consumable has exactly these four sections, in this order.
        Assert.Equal(new[] { "Name", "Need", "Dissipative", "Desp" }, tip.Keys);
        Assert.Contains("金创药", tip["Name"]);
        Assert.Contains("i_need_ok", tip["Need"]);
        Assert.Contains(">5</span>", tip["Dissipative"]);
        Assert.Contains("恢复生命", tip["Desp"]);
        Assert.Contains(">14</span>", client.MakeItemTip(potion, Potion, true)["SellPrice"]);

        Dictionary<string, string> byType = client.MakeItemTip(null, Potion, true);
        Assert.Contains(PromptString.cItemCanUse, byType["Dissipative"]);
        Assert.Contains(">7</span>", byType["SellPrice"]);
        // An unknown type id gives an empty tip rather than failing.
        Assert.Empty(client.MakeItemTip(null, 999, true));
    }

    [Fact]
    public void EquipmentTipHasEverySection()
    {
        InterClient client = MakeClient();
        client.mMainCharacter.mItems[-4] = MakeSword();
        InterItemDef sword = client.mItemDesp2[Sword];
        // Two plus bonuses: need type 203 with 10 is met and drawn in the succ classes, while need
        // type 202 with 5 is not and is drawn in the fail classes.
        sword.mPlusA.Add(new InterItemPlusDef { mNeedType = 203, mNeedParam1 = 10, mDC = 1, mDCMax = 4 });
        sword.mPlusA.Add(new InterItemPlusDef { mNeedType = 202, mNeedParam1 = 5, mAC = 2, mACMax = 3 });

        Dictionary<string, string> tip = client.MakeItemTip(MakeSword(), Sword, true);
        Assert.Contains("i_quality0'>屠龙", tip["Name"]);
        Assert.Contains("(+1)</span>", tip["Base"]);
        Assert.Contains("(+4)</span>", tip["Base"]);
        Assert.Contains("生命上限: </span><span class='i_domain_adv'>+180", tip["Adv"]);
        Assert.Contains(PromptString.cItemTipLuck, tip["Adv"]);
        // The power line is the instance's mComat_effectiveness verbatim.
        Assert.Equal("战斗力:88", tip["Power"]);
        Assert.Contains("+2 " + PromptString.cItemTipMaxDC, tip["Jiping"]);
        // With three upgrades used, the Upgrade section reports seven remaining.
        Assert.Contains("剩余强化次数7", tip["Upgrade"]);
        Assert.Contains("i_title_plus_succ'>(等级 10) </span><span class='i_domain_plus_succ'>物理攻击:</span><span class='i_value_plus_succ'>1-4</span>", tip["Plus"]);
        Assert.Contains("i_title_plus_fail'>(极品+5) </span><span class='i_domain_plus_fail'>物理防御:</span><span class='i_value_plus_fail'>2-3</span>", tip["Plus"]);
        Assert.Contains("[强化+6] 最小物理攻击：:</span>2+5", tip["Strengthen"]);
        Assert.Contains("勇者套装", tip["Suit"]);
        Assert.Contains("红宝石", tip["Gem"]);
        // With mLevel 7 the star section shows diamond7.png.
        Assert.Contains("diamond7.png", tip["Star"]);
        Assert.Contains("1天1小时1分01秒", tip["Validation"]);
        Assert.Contains(">100</span>", tip["SellPrice"]);

        // Passing a worn item switches the base line to the need classes. Against a worn sword
        // whose mDCMax is 12, the 5-10 range with its bonuses is drawn in i_need_fail.
        string worn = client.MakeItemTip(MakeSword(), Sword, false, new InterItem { mTypeID = WornSword })["Base"];
        Assert.Contains("i_need_fail'>5(+1)-10(+2)(+4)</span>", worn);
        Assert.False(client.MakeItemTip(MakeSword(), Sword, false).ContainsKey("SellPrice"));
    }

    [Fact]
    public void ValidationShowsInvalidOrRemainingTime()
    {
        InterClient client = MakeClient();
        InterItem sword = MakeSword();
        // 3605 seconds is one hour and five seconds; the zero minutes are left out and the seconds
        // padded to two digits.
        sword.mRemainTime = 3605;
        Assert.Contains(PromptString.cMSCRemainTime + "1小时05秒", client.MakeItemTip(sword, Sword, false)["Validation"]);
        // With no remaining time the section is empty. Once mValidation is also 0, it shows the
        // invalid prompt instead.
        sword.mRemainTime = 0;
        Assert.Equal("", client.MakeItemTip(sword, Sword, false)["Validation"]);
        sword.mValidation = 0;
        Assert.Contains(PromptString.cItemInvidation, client.MakeItemTip(sword, Sword, false)["Validation"]);
    }

    [Fact]
    public void SuitTierReachedByWornPiecesAndPiecesFilteredByGender()
    {
        InterClient client = MakeClient();
        // Another type with the same SubType, worn at -4, counts as one of the suit's three
        // pieces.
        client.mItemDesp2[410001] = new InterItemDef { mTypeID = 410001, mName = "屠龙(时装)", SubType = 100012 };
        client.mMainCharacter.mItems[-4] = new InterItem { mTypeID = 410001 };

        string one = client.MakeItemTip(null, 410001, false)["Suit"];
        Assert.Contains("[勇者套装 1/3]", one);
        Assert.Contains("i_gray'>(套装属性:物理攻击+4未激活)", one);
        // Gender 200 lists only the male robe; switching to 201 below lists the female one.
        Assert.Contains("布衣(男)", one);
        Assert.DoesNotContain("布衣(女)", one);

        // A robe at -6 makes two worn pieces, which activates the two-piece tier but not the
        // three-piece one.
        client.mMainCharacter.mItems[-6] = new InterItem { mTypeID = Robe };
        string two = client.MakeItemTip(null, 410001, false)["Suit"];
        Assert.Contains("i_need_fail'>(套装属性:物理攻击+4已激活)", two);
        Assert.Contains("i_gray'>(套装属性:暴击率+12%未激活)", two);

        client.mMainCharacter.mGhostGender = 201;
        Assert.Contains("布衣(女)", client.MakeItemTip(null, 410001, false)["Suit"]);
        Assert.Contains("(2件) 物理攻击 +4", client.MakeItemTip(null, Sword, false)["Suit"]);
    }

    [Fact]
    public void PlusConditionsOpenOrShut()
    {
        InterClient client = MakeClient();
        InterItemDef sword = client.mItemDesp2[Sword];
        // The bonuses are added with need 8 before need 6 but listed by need value. Item level 7
        // opens the +6 tier and not the +8 one.
        sword.mPlusA.Add(new InterItemPlusDef { mNeedType = 200, mNeedParam1 = 8, mDC = 1, mDCMax = 3, mCriteRate = 2 });
        sword.mPlusA.Add(new InterItemPlusDef { mNeedType = 200, mNeedParam1 = 6, mDC = 1, mDCMax = 2, mCriteRate = 1 });
        // Need type 201 with 0 shows as (未鉴定) in the fail classes while mItemFlags is 0, and as (
        // 鉴定 ) in the succ classes once it is 8. AntiMagic 3 is shown as 30%.
        sword.mPlusA.Add(new InterItemPlusDef { mNeedType = 201, mNeedParam1 = 0, AntiMagic = 3 });

        InterItem item = MakeSword();
        Dictionary<string, string> tip = client.MakeItemTip(item, Sword, false);
        Assert.True(tip["Plus"].IndexOf("强化+6:") < tip["Plus"].IndexOf("强化+8:"));
        Assert.Contains("i_title_plus_succ'>强化+6:</span><span class='i_domain_plus_succ'>激活物理攻击:</span><span class='i_value_plus_succ'>1-2</span><span class='i_title_plus_succ'>(暴击+1)", tip["Plus"]);
        Assert.Contains("i_title_plus_fail'>强化+8:</span><span class='i_domain_plus_fail'>激活物理攻击:</span><span class='i_value_plus_fail'>1-3", tip["Plus"]);
        Assert.Contains("(未鉴定) </span><span class='i_domain_plus_fail'>魔法躲避:</span><span class='i_value_plus_fail'>30%", tip["Plus"]);
        // Open bonuses add to the stat line: level 7 opens the tier-6 bonus (max +2) and, with
        // item level 0, the need-201 one.
        Assert.Contains("(+2)</span><span class='i_value_add'>(+2)", tip["Base"]);

        // Flag 8 and level 9 satisfy both the identification bonus and the +8 tier.
        item.mItemFlags = 8;
        item.mLevel = 9;
        tip = client.MakeItemTip(item, Sword, false);
        Assert.Contains("( 鉴定 ) </span><span class='i_domain_plus_succ'>魔法躲避", tip["Plus"]);
        Assert.Contains("i_title_plus_succ'>强化+8:", tip["Plus"]);
    }

    [Fact]
    public void GemSocketsListGemBonusAndEmptySlots()
    {
        InterClient client = MakeClient();
        InterItem sword = MakeSword();
        string gem = client.MakeItemTip(sword, Sword, false)["Gem"];
        // DC bonus: 5% of (strengthen 1 + base 5) and of (2 + 10), truncated.
        Assert.Contains("+5%", gem);
        // 0.3 and 0.6 truncate to the 0-0 shown; the second socket is listed as empty.
        Assert.Contains("（0-</span><span class='i_domain_base'>0）", gem);
        Assert.Contains(PromptString.cItemNullGemStone + "<br>", gem);

        // Strengthen 15 and 30 give 5% of 20 = 1 and 5% of 40 = 2.
        sword.mStrongDc = 15;
        sword.mStrongDcMax = 30;
        Assert.Contains("（1-</span><span class='i_domain_base'>2）", client.MakeItemTip(sword, Sword, false)["Gem"]);

        // Without an instance nothing is socketed, so both slots read 未镶嵌宝石.
        string byType = client.MakeItemTip(null, Sword, false)["Gem"];
        Assert.Equal(2, byType.Split("未镶嵌宝石").Length - 1);
    }
}
