/*
 * Builds one outgoing binary frame per instance: the constructor picks a builder by SendMsgType,
 * and each builder joins a four-character command code with Trade, a network address string or
 * list items. BuildPackage then wraps that text in a header, length, checksum and trailer. The
 * frame is stored in Data during construction, so GetBytes is usable right after new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NLog;
using IxneVio.Tools;
using IxneVio.Tools.Enums;

namespace IxneVio.Entity.Biz
{
    internal class DataPackage 
    {
        /// <summary>
        /// Used only by the balance-query and order-dish bodies, right after their command code.
        /// </summary>
        private readonly string Trade;
        private byte[] Data;
        private Logger Logger; 

        /// <summary>
        /// 创建一个新的DataPackage
        /// </summary>
        /// <param name="type"></param>
        /// <param name="data"></param>
        /// <param name="trade"></param>
        public DataPackage(SendMsgType type, List<string> data, string trade)
        {
            Logger = LogManager.GetCurrentClassLogger();
            Trade = trade;


            // Each case runs one builder that ends in BuildPackage. A list that is too short
            // throws ArgumentOutOfRangeException where data[0] or data[1] is read, and a null list
            // fails for every type but ShakeHand.
            switch (type)
            {
                case SendMsgType.Login:
                    Logger.Debug("Login");
                    BuildLoginPackage(data);
                    break;
                case SendMsgType.LogOut:
                    Logger.Debug("LogOut");
                    BuildLogoutPackage(data);
                    break;
                case SendMsgType.OrderDish:
                    Logger.Debug("OrderDish");
                    BuildOrderDishPackage(data);
                    break;
                case SendMsgType.BalanceQuery:
                    Logger.Debug("BalanceQuery");
                    BuildBalanceQueryPackage(data);
                    break;
                case SendMsgType.Test:
                    Logger.Debug("Test");
                    BuildTestPackage(data);
                    break;
                case SendMsgType.ShakeHand:
                    Logger.Debug("ShakeHand");
                    BuildShakeHandPackage();
                    break;
                case SendMsgType.NewStockAdded:
                    Logger.Debug("NewStockAdded");
                    BuildNewStockAddedPackage(data);
                    break;
                default:
                    throw new ArgumentException("Can not process this SendMsgType");
            }
        }


        public byte[] GetBytes()
        {
            // Returns the stored array itself, so a caller that changes it changes this package.
            return Data;
        }

        private void BuildBalanceQueryPackage(List<string> data)
        {
            var dataBody = "YECX" + Trade + data[0] + data[1];

            BuildPackage(dataBody);
            Logger.Debug("BuildingBalanceQuery");
        }

        private void BuildLoginPackage(List<string> data)
        {
            // Uses the first interface that is not the loopback, which has no address. PhysicalAddress.ToString gives hex
            // digits with no dashes, e.g. "001122334455", which is cut to the last ten,
            // "1122334455". An address shorter than ten digits makes Substring throw.
            var macStr = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces().First(n => n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback).GetPhysicalAddress().ToString();
            macStr = macStr.Replace("-", string.Empty);
            macStr = macStr.Substring(macStr.Length - 10, 10);

            // The two spaces pad the code to four characters like "YECX" and "TEST"; ten address
            // digits and the first two items follow.
            var dataBody = "DL  " + macStr + data[0] + data[1];

            BuildPackage(dataBody);
            Logger.Debug("BuildingLogin");
        }

        private void BuildLogoutPackage(List<string> data)
        {
            var dataBody = "DC  " + data[0];

            BuildPackage(dataBody);
            Logger.Debug("BuildingLogOut");
        }


        private void BuildNewStockAddedPackage(List<string> data)
        {
            // Items are appended with no separator; an empty list sends just the code.
            var sb = new StringBuilder("NDS ");

            foreach (var str in data)
            {
                sb.Append(str);
            }

            Logger.Debug("NewStockAddedMsg:--||" + sb + "||--");

            BuildPackage(sb.ToString());

            Logger.Debug("BuildingNewStockAdded");
        }

        private void BuildOrderDishPackage(List<string> data)
        {
            var sb = new StringBuilder("XF  ");
            sb.Append(Trade); 

            foreach (var str in data)
            {
                sb.Append( str);
            }

            Logger.Debug("XFMsg:--||" + sb + "||--"); 

            BuildPackage(sb.ToString());

            Logger.Debug("BuildingOrderDish");
        }

        /// <summary>
        /// Layout: FF 15, two length bytes, 01 00, body, checksum, F0 0F, so the frame is the body
        /// length plus 9 bytes.
        /// </summary>
        private void BuildPackage(string body)
        {
            var data = new List<byte>();

            data.Add(0xFF);

            data.Add(0x15);

            byte[] bytes = IxneVio.Tools.ShardUtility.GetEncoding().GetBytes(body);

            // A 300-byte body gives 303, stored big-endian as 303/256 = 1 and 303%256 = 47 (0x01
            // 0x2F); above 65535 the high byte is cut by the unchecked cast.
            var messageLen = bytes.Length + 3;
            var dataLen = new byte[2] { (byte)(messageLen / 256), (byte)(messageLen % 256) };


            data.Add((byte)(dataLen[0]));
            data.Add((byte)(dataLen[1]));

            data.Add(0x01);

            data.Add(0x00);

            data.AddRange(bytes);

            // Covers every byte from index 2 (length, 01 00, body) and runs before the trailer is
            // added, so F0 0F stays out of it.
            data.Add(GetXOR(data.GetRange(2, data.Count - 2).ToArray()));

            Logger.Debug("XORValue:" + data.Last());

            data.Add(0xf0);

            data.Add(0x0F);


            Data = data.ToArray();
        }

        private void BuildShakeHandPackage()
        {
            var dataBody = "PCEH";

            BuildPackage(dataBody);
            Logger.Debug("BuildingShakeHand");
        }

        private void BuildTestPackage(List<string> data)
        {
            var dataBody = "TEST" + data[0];

            BuildPackage(dataBody);
            Logger.Debug("BuildingTest");
        }


        /// <summary>
        /// XORs all bytes together and throws on fewer than two; here the input has at least four,
        /// e.g. 00 03 01 00 for an empty body gives 0x02.
        /// </summary>
        private byte GetXOR(byte[] bytes)
        {
            var result = (byte)(bytes[0] ^ bytes[1]);

            for (int i = 2; i < bytes.Length;i++)
            {
                result ^= bytes[i];
            }

            return result;
        }
    }
}
