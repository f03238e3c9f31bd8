/*
 * Serves as an abstract DanJu base and picks a concrete 80, 76 or 58 subclass from an E_PaperType
 * through two static factories, one taking an IDbCommand and one not.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace AlsaTec
{
    //自行提交的结账单
    public abstract class SelfJieZhangDan : DanJu
    {
        public SelfJieZhangDan(DateTime printTime)
        {

        }
        public SelfJieZhangDan(IDbCommand cmd)
            : base(cmd)
        {

        }

        public static DuiZhangDan getSelfJieZhangDan(IDbCommand cmd, E_PaperType type, DateTime printTime)
        {
            // Only 八十毫米 and 七十六毫米 get their own subclasses; every other paper type, including
            // 五十八毫米, falls through to the 58 one.
            if (type == E_PaperType.八十毫米)
                return new SelfJieZhangDan80(cmd, printTime);
            else if (type == E_PaperType.七十六毫米)
                return new SelfJieZhangDan76(cmd, printTime);

            return new SelfJieZhangDan58(cmd, printTime);
        }

        public static DuiZhangDan getSelfJieZhangDan(E_PaperType type, DateTime printTime)
        {
            if (type == E_PaperType.八十毫米)
                return new SelfJieZhangDan80(printTime);
            else if (type == E_PaperType.七十六毫米)
                return new SelfJieZhangDan76(printTime);

            return new SelfJieZhangDan58(printTime);
        }
    }
}
