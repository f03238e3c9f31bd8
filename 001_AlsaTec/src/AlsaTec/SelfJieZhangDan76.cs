/*
 * A DuiZhangDan76 variant whose two constructors, with or without a database command, store the
 * given PrintTime and set the slip name to 结帐单.
 */
using System;
using System.Data;

namespace AlsaTec
{
    /// <summary>
    /// 用于自动打印的结账单(76mm)
    /// </summary>
    public class SelfJieZhangDan76 : DuiZhangDan76
    {
        public SelfJieZhangDan76(DateTime printTime)
            : base()
        {
            this.PrintTime = printTime;
            this.danJuName = "结帐单";
        }

        public SelfJieZhangDan76(IDbCommand cmd, DateTime printTime)
            : base(cmd)
        {
            this.PrintTime = printTime;
            this.danJuName = "结帐单";
        }
    }
}
