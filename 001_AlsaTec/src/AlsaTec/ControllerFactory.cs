/*
 * Defines the status-polling contract and the abstract PrintController base, which holds a
 * BasePrinter and turns commands into strings for its send method. A factory picks the concrete
 * controller from the printer's controlState.
 */
using System;

namespace AlsaTec
{
    /// <summary>
    /// 打印机 控制器 执行接口
    /// </summary>
    public interface I_PRINTER_CONTROLLER
    {
        /// <summary>
        /// 检查打印机状态
        /// </summary>
        /// <returns>状态</returns>
        E_READ_DEVICE_STATUS PrinterReady();
        /// <summary>
        /// 发送状态查询指令
        /// </summary>
        /// <returns>true成功  false失败</returns>
        E_READ_DEVICE_STATUS readDeviceStatus();
        /// <summary>
        /// 检查打印作业
        /// </summary>
        /// <returns></returns>
        E_READ_DEVICE_STATUS checkPrintJob();
    }

    /// <summary>
    /// 打印控制器工厂
    /// </summary>
    public class ControllerFactory
    {
        /// <summary>
        /// Returns null for any controlState without a case, so callers must check the result.
        /// </summary>
        public static PrintController getInstance(BasePrinter printer)
        {
            PrintController controller = null;
            switch (printer.controlState)
            {
                case E_CONTROLL_STATE.新北洋:
                    controller = new BYController(printer);
                    break;
                case E_CONTROLL_STATE.爱印:
                    controller = new IprtController(printer);
                    break;
                case E_CONTROLL_STATE.芯烨:
                    controller = new XPrinterController(printer);
                    break;
                case E_CONTROLL_STATE.通用:
                    controller = new UniversalController(printer);
                    break;
                default:
                    break;
            }
            return controller;
        }
    }

    /// <summary>
    /// The base constructor only stores the printer; each subclass constructor then sets state to
    /// its own value.
    /// </summary>
    public abstract class PrintController : I_PRINTER_CONTROLLER
    {
        protected BasePrinter printer = null;   //底层控制器
        public E_CONTROLL_STATE getState { get { return state; } }   //控制器状态
        protected E_CONTROLL_STATE state = E_CONTROLL_STATE.不控制;
        /// <summary>
        /// 执行发送打印机指令
        /// </summary>
        /// <param name="cmd"></param>
        /// <returns></returns>
        protected int sendCommand(String cmd)
        {
            // With no printer, returns -1 without sending; callers treat any count other than the
            // one they expect as failure.
            if (Object.Equals(null, printer))
                return -1;
            int t = printer.send(cmd);
            return t;
        }
        protected int sendCommand(Byte[] bytes)
        {
            string s = "";
            foreach (byte b in bytes)
            {
                s += ((char)b).ToString();
            }
            return sendCommand(s);
        }
        /// <summary>
        /// 打印机复位
        /// </summary>
        public virtual void Reset()
        {
            // Default reset command; BYController and its subclass override Reset with different
            // bytes.
            String cmd = ((char)0x1B) + "" + ((char)0x40);
            sendCommand(cmd);
        }
        public PrintController(BasePrinter printer) { this.printer = printer; }

        public abstract E_READ_DEVICE_STATUS PrinterReady();
        public abstract E_READ_DEVICE_STATUS checkPrintJob();
        public abstract E_READ_DEVICE_STATUS readDeviceStatus();
    }

}
