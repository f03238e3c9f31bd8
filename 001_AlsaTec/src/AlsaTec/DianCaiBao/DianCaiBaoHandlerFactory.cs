/*
 * Picks a handler for a request by its command name and sets where the reply is written. The
 * header's first token selects the class AlsaTec.DianCaiBao.{cmd}Handler, so "DL" yields
 * DLHandler, and an unknown command yields NotImplementHandler.
 */
using System;
using AlsaTec.DianCaiBao;
using System.Windows.Forms;

namespace AlsaTec.DianCaiBao
{
    public class DianCaiBaoHandlerFactory
    {
        public static IDianCaiBaoHandler GetHandler(string[] reqData, int lParam)
        {
            string[] reqHeader = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string cmd = reqHeader[0];
            string handlerName = "AlsaTec.DianCaiBao." + cmd +"Handler";
            Type t = Type.GetType(handlerName);
            IDianCaiBaoHandler handler;
            if (!object.Equals(t, null))
            {
                handler = Activator.CreateInstance(Type.GetType(handlerName)) as IDianCaiBaoHandler;
            }
            else
            {
                handler = new NotImplementHandler();
            }

            //如果是等待交班打印命令
            if ("DX".Equals(cmd))
            {
                // DX always uses param 0 and DX.TXT. Other commands use lParam, so 3 gives
                // TXT\R3.TXT under the startup folder.
                handler.ResponseParam = 0;
                handler.ResponseFile = Application.StartupPath + "\\TXT\\DX.TXT";
            }
            else
            {
                handler.ResponseParam = lParam;
                handler.ResponseFile = Application.StartupPath + "\\TXT\\R" + lParam.ToString() + ".TXT";
            }
           
            return handler;
        }
    }
}
