// Part of the instrument stand-in: its FeliCa layer (MPSDK.Protocol.RFeliCa.CRFeliCa), with a
// card that answers each frame with the frame it was sent. The card has the IDm, PMm and system
// code its creator gives it, answers a polling of its system code (FF bytes match any), and keeps
// the blocks written to each service (zeros until then), with status flags 00 00.
using System.Collections.Generic;
using System.Linq;
using MPModel.Conversions;
using MPSDK.Coupler;
using MPSDK.SmartCard.FeliCa;

namespace MPSDK.Protocol.RFeliCa
{
    public class CRFeliCa : CR14443, IRFeliCa
    {
        private readonly Dictionary<string, byte[]> _blocks = new Dictionary<string, byte[]>();

        public CRFeliCa(CCoupler coupler)
            : base(coupler)
        {
            Idm = string.Empty;
            Pmm = string.Empty;
            SystemCode = "FFFF";
        }

        public string Idm { get; set; }

        public string Pmm { get; set; }

        public string SystemCode { get; set; }

        public string[] FelicaPollingCommand(string systemCode, string requestCode, int timeSlot)
        {
            _coupler.Record("FelicaPollingCommand", systemCode, requestCode, timeSlot);
            for (int i = 0; i < 4; i += 2)
            {
                var wanted = systemCode.Substring(i, 2).ToUpper();
                if (wanted != "FF" && wanted != SystemCode.Substring(i, 2).ToUpper())
                    return new[] { "0", string.Empty };
            }
            var answer = "01" + Idm + Pmm + (requestCode == "1" ? SystemCode : string.Empty);
            return new[] { (answer.Length / 2).ToString(), answer };
        }

        public FeliCaReadResponse FeliCaReadWithoutEncryption(byte nbServices, List<byte[]> serviceCodes, byte nbBlocks, List<byte[]> blockList)
        {
            return FeliCaReadWithoutEncryption(Idm, nbServices, serviceCodes, nbBlocks, blockList);
        }

        public FeliCaReadResponse FeliCaReadWithoutEncryption(string idm, byte nbServices, List<byte[]> serviceCodes, byte nbBlocks, List<byte[]> blockList)
        {
            _coupler.Record("FeliCaReadWithoutEncryption", idm, nbServices, Join(serviceCodes), nbBlocks, Join(blockList));
            var blocks = blockList.Select(element =>
            {
                byte[] data;
                return _blocks.TryGetValue(BlockKey(serviceCodes, element), out data) ? data : new byte[16];
            }).ToList();
            return new FeliCaReadResponse(0, 0, blocks);
        }

        public FeliCaWriteResponse FeliCaWriteWithoutEncryption(byte nbServices, List<byte[]> serviceCodes, byte nbBlocks, List<byte[]> blockList, List<byte[]> blockData)
        {
            return FeliCaWriteWithoutEncryption(Idm, nbServices, serviceCodes, nbBlocks, blockList, blockData);
        }

        public FeliCaWriteResponse FeliCaWriteWithoutEncryption(string idm, byte nbServices, List<byte[]> serviceCodes, byte nbBlocks, List<byte[]> blockList, List<byte[]> blockData)
        {
            _coupler.Record("FeliCaWriteWithoutEncryption", idm, nbServices, Join(serviceCodes), nbBlocks, Join(blockList), Join(blockData));
            for (int i = 0; i < blockList.Count && i < blockData.Count; i++)
                _blocks[BlockKey(serviceCodes, blockList[i])] = blockData[i];
            return new FeliCaWriteResponse(0, 0);
        }

        public int[] FrameFelicaOption
        {
            set { _coupler.Record("FrameFelicaOption", string.Join(" ", value)); }
        }

        /// <summary>
        /// The service the element names (its order in the list) and the block number.
        /// </summary>
        private static string BlockKey(List<byte[]> serviceCodes, byte[] element)
        {
            var order = element[3] & 0x0F;
            var service = order < serviceCodes.Count ? serviceCodes[order].ConvertBytesToHexString() : string.Empty;
            return service + "/" + ((element[1] << 8) | element[2]);
        }

        private static string Join(List<byte[]> values)
        {
            return string.Join(" ", values.Select(value => value.ConvertBytesToHexString()));
        }
    }
}
