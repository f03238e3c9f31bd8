/*
 * Buffers received gate packages with their session IDs and processes them on a timer thread. The
 * 50 ms timer does not auto-reset and is restarted in finally. Each tick therefore empties the
 * queue without overlapping another tick, and polling continues after errors. Processing only logs
 * card-number (0x00) and keep-alive (0x81) packages.
 */
using System;
using System.Collections.Generic;
using NLog;
using System.Timers;
using IxneVio.Entity.Biz;

namespace IxneVio.Biz.Gate
{
    internal class GateMsgRouter
    {
        public GateManager GateManager { get; set; }
        private Logger Logger;
        private Timer PackageCheck;
        Queue<KeyValuePair<string, GateDataPackage>> PackageQueue;

        public GateMsgRouter()
        {
            Logger = LogManager.GetCurrentClassLogger();
            PackageQueue = new Queue<KeyValuePair<string, GateDataPackage>>();
            PackageCheck = new Timer(50);
            PackageCheck.AutoReset = false;
            PackageCheck.Elapsed += PackageCheck_Elapsed;
            PackageCheck.Start();
        }

        public void Enqueue(string sessionID,GateDataPackage pack)
        {
            PackageQueue.Enqueue(new KeyValuePair<string, GateDataPackage>(sessionID, pack));
        }

        private void PackageCheck_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                while (PackageQueue.Count > 0)
                {
                    // PackProcess removes the peeked item, which is what lets this loop reach an
                    // empty queue.
                    PackProcess(PackageQueue.Peek());
                }
            }

            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
            }
            finally
            {
                PackageCheck.Start();
            }
        }

        private void PackProcess(KeyValuePair<string, GateDataPackage> Pack)
        {
            // Removed before the switch, so a package whose handling throws is not retried. The
            // exception stops this drain, and later items wait for the next tick.
            PackageQueue.Dequeue();

            Logger.Debug("GetMsgComplete");
            // Any other code is dropped without logging.
            switch (Pack.Value.Code)//Operation Type
            {
                //Getting Cardnumber
                case 0x00:
                    Logger.Debug("GetCardNumber"+ Pack.Value.Payload);
                    break;
                //Keep Alive Pack
                case 0x81:
                    Logger.Debug("GetKeepAlivePack" + Pack.ToString());
                    break;
            }
        }
    }
}
