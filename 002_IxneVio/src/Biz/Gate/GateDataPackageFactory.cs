/*
 * Builds command frames for a gate controller. Each builder fills the header fields and a payload,
 * and then FillPack lays them out in RAWData with a trailing XOR checksum. FillPack checks the
 * finished package with VerifySend, so any builder can throw instead of returning a frame. Callers
 * supply the two-byte PC and gate addresses, and these are copied into every frame.
 */
using System;

namespace IxneVio.Biz.Gate{
    public static class GateDataPackageFactory{
        /// <summary>
        /// Uses the same Code and Length as BuildOpenGatePackage, with a different fixed 7-byte
        /// payload.
        /// </summary>
        [Obsolete]
        public static Entity.Biz.GateDataPackage BuildCloseGatePackage(byte[] PCAdd, byte[] GateAdd){
            var pack = new Entity.Biz.GateDataPackage{
                Head = 0xAA,
                PCAddress = PCAdd,
                GateAddress = GateAdd,
                FixValue = 0x02,
                Code = 0x70,
                Length = 0x07,
                Payload = new byte[7]
            };
            pack.Payload[0] = 0x00;
            pack.Payload[1] = 0x00;
            pack.Payload[2] = 0x01;
            pack.Payload[3] = 0x00;
            pack.Payload[4] = 0x00;
            pack.Payload[5] = 0x00;
            pack.Payload[6] = 0x01;
            return FillPack(pack);
        }

        [Obsolete]
        public static Entity.Biz.GateDataPackage BuildVoicePackage(byte[] PCAdd, byte[] GateAdd, byte voiceBegin,byte voiceEnd){
            var pack = new Entity.Biz.GateDataPackage{
                Head = 0xAA,
                PCAddress = PCAdd,
                GateAddress = GateAdd,
                FixValue = 0x02,
                Code = 0x72,
                Length = 0x04,
                Payload = new byte[4]
            };
            // The two voice arguments fill the first two payload bytes, and the last two bytes are
            // constant.
            pack.Payload[0] = voiceBegin;
            pack.Payload[1] = voiceEnd;
            pack.Payload[2] = 0x00;
            pack.Payload[3] = 0x01;
            return FillPack(pack);
        }

        /// <summary>
        /// With an empty payload, Length is 0, so FillPack produces a 9-byte frame: 8 header bytes
        /// followed by the checksum byte.
        /// </summary>
        public static Entity.Biz.GateDataPackage BuildACKPackage(byte[] PCAdd, byte[] GateAdd){
            var pack = new Entity.Biz.GateDataPackage{
                Head = 0xAA,
                PCAddress = PCAdd,
                GateAddress = GateAdd,
                FixValue = 0x02,
                Code = 0x63,
                Length = 0x00,
                Payload = new byte[0]
            };
            return FillPack(pack);
        }

        public static Entity.Biz.GateDataPackage BuildOpenGatePackage(byte[] PCAdd, byte[] GateAdd, byte voiceBegin,
            byte voiceEnd){
            var pack = new Entity.Biz.GateDataPackage{
                Head = 0xAA,
                PCAddress = PCAdd,
                GateAddress = GateAdd,
                FixValue = 0x02,
                Code = 0x70,
                Length = 0x07,
                Payload = new byte[7]
            };
            pack.Payload[0] = 0x01;
            pack.Payload[1] = 0x05;
            pack.Payload[2] = 0x00;
            pack.Payload[3] = 0x00;
            pack.Payload[4] = 0x00;
            pack.Payload[5] = 0x00;
            pack.Payload[6] = 0x01;
            return FillPack(pack);
        }

        /// <summary>
        /// Builds RAWData from the header, payload and checksum, and also stores the checksum in
        /// XOR.
        /// </summary>
        private static Entity.Biz.GateDataPackage FillPack(Entity.Biz.GateDataPackage pack){
            // Frame layout is 8 header bytes, then Length payload bytes, then 1 XOR byte, so
            // Length 7 gives 16 bytes. PCAddress and GateAddress each need at least two bytes, or
            // indexing throws.
            pack.RAWData = new byte[8 + pack.Length + 1];
            pack.RAWData[0] = pack.Head;
            pack.RAWData[1] = pack.PCAddress[0];
            pack.RAWData[2] = pack.PCAddress[1];
            pack.RAWData[3] = pack.GateAddress[0];
            pack.RAWData[4] = pack.GateAddress[1];
            pack.RAWData[5] = pack.FixValue;
            pack.RAWData[6] = pack.Code;
            pack.RAWData[7] = pack.Length;
            // Copies no more than Length bytes and no more than the payload holds, so a shorter
            // payload leaves zeros in the frame.
            for (var i = 0; (i < pack.Length) && (i < pack.Payload.Length); i++){
                pack.RAWData[i + 8] = pack.Payload[i];
            }
            byte xor = 0;
            // The checksum is the XOR of every byte before the last one, including the header.
            for (var i = 0; i < (pack.RAWData.Length - 1); i++){
                xor ^= pack.RAWData[i];
            }
            pack.RAWData[pack.RAWData.Length - 1] = xor;
            pack.XOR = xor;


            // Throws instead of returning a frame that VerifySend rejects.
            return pack.VerifySend() ? pack : throw new Exception("FillPackFail,VerifyError!");
        }
    }
}
