using System;
using System.Collections.Generic;

namespace InterMsg
{
    /// <summary>
    /// Item definition, shared by every instance of one type id.
    /// </summary>
    public class InterItemDef
    {
        public int mTypeID;
        public string mName = "";
        public int SubType;
        public int mIconID;
        public int mQuality;
        public int mNeedLevel;
        public int mPrice;
        public string mDesp = "";
        public int mDurationMax;
        public int HPChange;
        public int MPChange;
        public int ZipType;
        public int ZipNumber;
        public int mAC;
        public int mACMax;
        public int mMAC;
        public int mMACMax;
        public int mDC;
        public int mDCMax;
        public int mMC;
        public int mMCMax;
        public int mSC;
        public int mSCMax;
        public int mMaxHp;
        public int mMaxMp;
        public int mHpRecover;
        public int mMpRecover;
        public int mHoldType;
        public int mDecomposeGet;
        public int mRecyclePrice;
        public List<InterItemPlusDef> mPlusA = new List<InterItemPlusDef>();

        // Type-id ranges, kept in one place. Clothing is 30000-39999 and, for fashion clothing,
        // 430000-439999.
        private static bool InRange(int typeID, int min, int max)
        {
            return min <= typeID && typeID <= max;
        }

        /// <summary>
        /// Equipment is 10000-99999 and the fashion range 400000-499999; every other id is a
        /// consumable or material.
        /// </summary>
        public static bool IsEquipment(int typeID)
        {
            return InRange(typeID, 10000, 99999) || InRange(typeID, 400000, 499999);
        }

        public static bool IsWeapon(int typeID)
        {
            return InRange(typeID, 10000, 29999) || IsfashionWeapon(typeID);
        }

        public static bool IsGemStone(int typeID)
        {
            return InRange(typeID, 200000, 209999);
        }

        public static bool IsfashionCloth(int typeID)
        {
            return InRange(typeID, 430000, 439999);
        }

        public static bool IsfashionWeapon(int typeID)
        {
            return InRange(typeID, 410000, 419999);
        }
    }

    /// <summary>
    /// One conditional bonus of an item definition: the values count once the need (type and
    /// parameter) is met. Sorts by need type, then need parameter.
    /// </summary>
    public class InterItemPlusDef : IComparable<InterItemPlusDef>
    {
        public int mNeedType;
        public int mNeedParam1;
        public int mAC;
        public int mACMax;
        public int mMAC;
        public int mMACMax;
        public int mDC;
        public int mDCMax;
        public int mMC;
        public int mMCMax;
        public int mSC;
        public int mSCMax;
        public int mLuck;
        public int mCurse;
        public int Accuracy;
        public int Dodge;
        public int AntiMagic;
        public int AntiPosion;
        public int MaxHP;
        public int MaxMP;
        public int MaxHPPres;
        public int MaxMPPres;
        public int mCriteRate;

        /// <summary>
        /// Reads a value by the attribute keys that the suit table uses; an unknown key is 0.
        /// </summary>
        public int GetAttr(string name)
        {
            switch (name)
            {
                case "ac": return mAC;
                case "acm": return mACMax;
                case "mac": return mMAC;
                case "macm": return mMACMax;
                case "dc": return mDC;
                case "mdc": return mDCMax;
                case "mc": return mMC;
                case "mmc": return mMCMax;
                case "sc": return mSC;
                case "msc": return mSCMax;
                case "luck": return mLuck;
                case "acc": return Accuracy;
                case "dod": return Dodge;
                case "hp": return MaxHP;
                case "mp": return MaxMP;
                case "cr": return mCriteRate;
                default: return 0;
            }
        }

        public int CompareTo(InterItemPlusDef other)
        {
            if (mNeedType != other.mNeedType)
            {
                return mNeedType.CompareTo(other.mNeedType);
            }
            return mNeedParam1.CompareTo(other.mNeedParam1);
        }
    }
}
