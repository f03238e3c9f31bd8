/*
 * Holds P/Invoke declarations for the native SWind.dll, whose functions take a device index and
 * return status codes. It also has a helper that sets the machine's local clock through Kernel32
 * SetLocalTime. A COM+ transaction wrapper enters a new ServiceDomain when built, and Commit or
 * Rollback vote on the outcome and leave that domain once.
 */
using System;
using System.Runtime.InteropServices;
using System.EnterpriseServices;


namespace AlsaTec
{
    public class SWindAPI
    {
        [DllImport("SWind.dll", EntryPoint = "SW_Init", CharSet = CharSet.Auto)]
        public static extern int SW_Init();
        [DllImport("SWind.dll", EntryPoint = "SW_Free", CharSet = CharSet.Auto)]
        public static extern int SW_Free();

        [DllImport("SWind.dll", EntryPoint = "SW_SetType", CharSet = CharSet.Auto)]
        public static extern int SW_SetType(int DeviceType);

        [DllImport("SWind.dll", EntryPoint = "SW_GetCount", CharSet = CharSet.Auto)]
        public static extern int SW_GetCount();

        [DllImport("SWind.dll", EntryPoint = "SW_GetSN", CharSet = CharSet.Auto)]
        public static extern int SW_GetSN(int nIndex);
        [DllImport("SWind.dll", EntryPoint = "SW_CheckDisconnect", CharSet = CharSet.Auto)]
        public static extern int SW_CheckDisconnect(int nIndex);
        [DllImport("SWind.dll", EntryPoint = "SW_CheckOffHook", CharSet = CharSet.Auto)]
        public static extern int SW_CheckOffHook(int nIndex);
        /// <summary>
        /// This entry returns a 64-bit C# long, while the other status entries return int.
        /// </summary>
        [DllImport("SWind.dll")]
        public static extern long SW_CheckFileRecordEnd(int nIndex);
        /// <summary>
        /// No CharSet is given here, so FileName is marshaled with the DllImport default.
        /// FileLength is a byte, so it can only carry 0 to 255.
        /// </summary>
        [DllImport("SWind.dll")]
        public static extern int SW_StartFileRecord(int nIndex, string FileName, byte FileLength);
        [DllImport("SWind.dll", EntryPoint = "SW_StopFileRecord", CharSet = CharSet.Auto)]
        public static extern int SW_StopFileRecord(int nIndex);

        [DllImport("SWind.dll")]
        public static extern int SW_CheckSilence(int nIndex);

        [DllImport("SWind.dll")]
        public static extern String SW_GetStrCID(int nIndex);
        [DllImport("SWind.dll")]
        public static extern int SW_ReceiveCID(int nIndex, string lpBuf);
        [DllImport("SWind.dll", EntryPoint = "SW_CheckRing", CharSet = CharSet.Auto)]
        public static extern int SW_CheckRing(int nIndex); 
    }
   
    public class SystemTimeManage
    {
        //调用系统设置时间的API
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern void SetLocalTime(SystemTime st);

        /// <summary>
        /// 设置当前时间为系统时间
        /// </summary>
        public static void setCurrentTime()
        {
            setSystemTime(DateTime.Now);
        }
        /// <summary>
        /// 设置系统时间
        /// </summary>
        /// <param name="time">时间</param>
        public static void setSystemTime(DateTime time)
        {
            // The local variable has the same name as its type. Only year through second are
            // copied, so any sub-second part of time is not set here.
            SystemTime SystemTime = new SystemTime();
            SystemTime.vYear = (ushort)time.Year;
            SystemTime.vMonth = (ushort)time.Month;
            SystemTime.vDay = (ushort)time.Day;
            SystemTime.vHour = (ushort)time.Hour;
            SystemTime.vMinute = (ushort)time.Minute;
            SystemTime.vSecond = (ushort)time.Second;
            // SetLocalTime reads the fields as local time, not UTC. It is declared void, so a
            // failure to set the clock is not reported to the caller.
            SetLocalTime(SystemTime);  //调用 API，系统设置时间
        }
    }
    /// <summary>
    /// 一个事务上下文环境，用于与COM+下的ContextUtil进行交互。
    /// </summary>
    public class Transaction
    {
        /// <summary>
        /// 返回一个新的实例
        /// </summary>
        /// <returns>返回一个事务实例</returns>
        public static Transaction Begin()
        {
            // Each call enters a new transaction domain. The caller must call Commit or Rollback
            // on the returned instance to leave that domain again.
            return new Transaction();
        }
        /// <summary>
        /// 指示事务是否已经离开事务域。
        /// </summary>
        private bool leaved = false;
        /// <summary>
        /// 构造函数
        /// </summary>
        private Transaction()
        {
            ServiceConfig cfg = new ServiceConfig();
            // RequiresNew opens a fresh transaction even when the caller is already inside one.
            cfg.Transaction = TransactionOption.RequiresNew;
            cfg.TransactionDescription = "dalvedex";
            //构造函数的唯一功能在于进入事务域
            ServiceDomain.Enter(cfg);
        }
        /// <summary>
        /// 提交当前事务
        /// </summary>
        public void Commit()
        {
            try
            {
                // SetComplete votes to commit, and the outcome is settled when ServiceDomain.Leave
                // ends the domain. Any exception from either call is caught here, so the caller
                // gets no error back.
                ContextUtil.SetComplete();
                // The leaved flag lets Leave run at most once, so a later Commit or Rollback on
                // the same instance only casts a vote. If Leave throws, the flag stays false.
                if (!leaved)
                {
                    ServiceDomain.Leave();
                    leaved = true;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// 回滚当前事务
        /// </summary>
        public void Rollback()
        {
            try
            {
                // SetAbort votes for rollback before the domain is left, using the same once-only
                // leave guard as Commit.
                ContextUtil.SetAbort();
                if (!leaved)
                {
                    ServiceDomain.Leave();
                    leaved = true;
                }
            }
            catch
            { }
        }
    }
}
