/*
 * Queues received base-station packages with their session IDs and handles them on a timer thread.
 * A one-shot 50 ms timer drains the whole queue and then rearms itself in finally. Ticks therefore
 * never overlap, and each drain starts 50 ms after the previous one ends. Handling only logs
 * card-number and keep-alive packages by their code.
 */
using System;
using System.Collections.Generic;
using NLog;
using System.Timers;
using IxneVio.Entity.Biz;

namespace IxneVio.Biz.BaseStation.Eth
{
    internal class EthBaseStationMsgRouter
    {
        public EthBaseStationManager EthBaseStationManager { get; set; }
        private Logger Logger;
        private Timer PackageCheck;
        Queue<KeyValuePair<string, EthBaseStationDataPackage>> PackageQueue;

        public EthBaseStationMsgRouter()
        {
            Logger = LogManager.GetCurrentClassLogger();
            PackageQueue = new Queue<KeyValuePair<string, EthBaseStationDataPackage>>();
            PackageCheck = new Timer(50);
            PackageCheck.AutoReset = false;
            PackageCheck.Elapsed += PackageCheck_Elapsed;
            PackageCheck.Start();
        }

        public void Enqueue(string sessionID, EthBaseStationDataPackage pack)
        {
            PackageQueue.Enqueue(new KeyValuePair<string, EthBaseStationDataPackage>(sessionID, pack));
        }

        private void PackageCheck_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                while (PackageQueue.Count > 0)
                {
                    // PackProcess dequeues the peeked item itself, so the loop ends once every
                    // queued item has been taken.
                    PackProcess(PackageQueue.Peek());
                }
            }

            catch (Exception ex)
            {
                Logger.Error(ex, ex.Message);
            }
            finally
            {
                // Rearming in finally keeps polling alive even after a processing error.
                PackageCheck.Start();
            }
        }

        private void PackProcess(KeyValuePair<string, EthBaseStationDataPackage> Pack)
        {
            // The item is removed before it is handled, so a package that throws is already gone.
            // The exception ends this drain, and the remaining items wait for the next tick.
            PackageQueue.Dequeue();

            Logger.Debug("GetMsgComplete");
            // Codes other than 0x00 and 0x81 fall through with no action.
            switch (Pack.Value.Code)//Operation Type
            {
                //Getting Cardnumber
                case 0x00:
                    Logger.Debug("GetCardNumber" + Pack.Value.Payload);
                    break;
                //Keep Alive Pack
                case 0x81:
                    Logger.Debug("GetKeepAlivePack" + Pack.ToString());
                    break;
            }
        }
    }
}
