namespace InterMsg
{
    /// <summary>
    /// One item instance: where it lies (negative positions are worn slots, 0-100 the bag, 1000 and
    /// up the storage and treasure containers), its stack, durability and its own bonuses.
    /// </summary>
    public class InterItem
    {
        public int mTypeID;
        public int mPosition;
        public int mZipNum = 1;
        public int mDuration;
        public int mDuraMax;
        public int mLevel;
        public int mItemlevel;
        public int mItemFlags;
        public int mValidation = 1;
        public int mRemainTime;
        public int mStone1;
        public int mStone2;
        public int mStone3;
        public int mStone4;

        public int mStrongAc;
        public int mStrongAcMax;
        public int mStrongMac;
        public int mStrongMacMax;
        public int mStrongDc;
        public int mStrongDcMax;
        public int mStrongMc;
        public int mStrongMcMax;
        public int mStrongSc;
        public int mStrongScMax;
        public int mStrongHp;
        public int mStrongMp;

        public int mAddAC;
        public int mAddMAC;
        public int mAddDC;
        public int mAddMC;
        public int mAddSC;
        public int mAddHp;
        public int mAddMp;

        public int mUpdAC;
        public int mUpdMAC;
        public int mUpdDC;
        public int mUpdMC;
        public int mUpdSC;
        public int mUpgradeCount;

        public int mComat_effectiveness;
    }

    /// <summary>
    /// Strengthen bonuses of one equip-window slot.
    /// </summary>
    public class InterEquipWindow
    {
        public int mAddAC;
        public int mAddACMax;
        public int mAddMAC;
        public int mAddMACMax;
        public int mAddDC;
        public int mAddDCMax;
        public int mAddMC;
        public int mAddMCMax;
        public int mAddSC;
        public int mAddSCMax;
        public int mAddHp;
        public int mAddMp;
    }
}
