/*
 * Opens a PIN pad through the PinPad library when constructed, reports the outcome in Status, and
 * closes the device in Dispose.
 */
using System;
using System.IO.Ports;
using IxneVio.Entity.Biz;
using IxneVio.Lib;
using IxneVio.Tools;
using IxneVio.Tools.Enums;
using NLog;

namespace IxneVio.Biz
{
    /// <summary>
    /// 密码键盘管理
    /// </summary>
    public class PinPadManager : IDisposable
    {
        Logger Logger;

        delegate void PinPadFuncKeyPress();

        #region 属性
        /// <summary>
        /// 键盘状态
        /// </summary>
        public ComponentStatus Status { get; private set; }
        #endregion

        #region 构造
        /// <summary>
        /// 密码键盘管理
        /// 与芯片卡，会员卡解偶
        /// </summary>
        /// <param name="port"></param>
        public PinPadManager(short port)
        {
            // Status is Initing during construction. It becomes InitFail when OpenDevice returns
            // nonzero (the constructor returns early rather than throwing), or Ready after the
            // work mode is set.
            Status = ComponentStatus.Initing;
            Logger = LogManager.GetCurrentClassLogger();
            String devInfo = string.Empty;
            // The library fills devInfo through ref, and it is logged together with the status
            // code.
            var stat = PinPad.OpenDevice(port, ref devInfo);
            Logger.Debug($"TryOpenDevice,Status:{stat}Message:{devInfo}");
            if(stat !=0)
            {
                Status = ComponentStatus.InitFail;
                Logger.Debug("PinPadInitFail!!");
                return;
            }
            // Work mode 0 is set only after a successful open, and Status becomes Ready once
            // SetWorkMode returns.
            PinPad.SetWorkMode(0,ref devInfo);
            Status = ComponentStatus.Ready;
        }
        #endregion

        #region IDispose
        public void Dispose()
        {
            String devInfo = string.Empty;
            // CloseDevice is called whatever Status is, including after a failed open.
            PinPad.CloseDevice(ref devInfo);
        }
        #endregion
    }
}
