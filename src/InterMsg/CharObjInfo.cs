using System.Collections.Generic;

namespace InterMsg
{
    /// <summary>
    /// A character on the map: the main character, or another player seen nearby.
    /// </summary>
    public class CharObjInfo
    {
        public enum CharStateType
        {
            CSTIdle,
            CSTRunLoading
        }

        public uint mID;
        public int mLevel;
        public int mRebornLevel;
        public int mJob;
        public int mGhostGender;
        public int mState;
        // Items by position (worn slots are negative); guarded by locking the dictionary.
        public Dictionary<object, object> mItems = new Dictionary<object, object>();
        // The worn items of another player, as shown in the tooltip's suit count.
        public Dictionary<object, object> mInfoItems = new Dictionary<object, object>();
    }

    /// <summary>
    /// The current map: the other players on it by id.
    /// </summary>
    public class InterMap
    {
        public Dictionary<uint, CharObjInfo> mMiniGhosts = new Dictionary<uint, CharObjInfo>();
    }

    public class InterSource
    {
        /// <summary>
        /// A message between UI parts: msgType picks the handler, msgDirection its way (open or
        /// close), param what it carries.
        /// </summary>
        public class Msgparam
        {
            public int msgType;
            public int msgDirection;
            public object param;

            public Msgparam()
            {
            }

            public Msgparam(int msgType, int msgDirection, object param)
            {
                this.msgType = msgType;
                this.msgDirection = msgDirection;
                this.param = param;
            }

            public Msgparam(int msgType, object param)
            {
                this.msgType = msgType;
                this.param = param;
            }
        }
    }
}
