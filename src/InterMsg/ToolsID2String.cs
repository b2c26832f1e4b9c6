/*
 * Formats an integer ID as a zero-padded string of five digits or more.
 */
namespace InterMsg
{
public class ToolsID2String
    {
    
    public ToolsID2String()
    {

    }
    /// <summary>
    /// Picks the padding by which bound the ID first falls under: 42 passes the 99 test and gives
    /// "00042", while anything above 9999 is returned unpadded, so 123456 stays six digits.
    /// </summary>
    static public string tran(int ID)
    {
        if (ID <= 9)
        {
            return "0000"+ ID.ToString();
        }
        else
        {
            if (ID <= 99)
            {
                return "000" + ID.ToString();
            }
            else
            {
                if (ID <= 999)
                {
                    return "00" + ID.ToString();
                }
                else if (ID <= 9999)
                {
                    return "0" + ID.ToString();
                }
                else
                {
                    return ID.ToString();
                }
            }

        }
    }

}
}
