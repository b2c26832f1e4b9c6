/*
 * Declares byte-order options and the integer value kinds used in InterMsg.
 */
using System;

namespace InterMsg
{
    public enum Endian
    {
        LITTLE_ENDIAN,
        BIG_ENDINAN
    }

    public enum ValueType
    {
        UNSIGNEDSHORT,
        SHORT,
        BYTE,
        INT
    }
}
