// Part of the instrument stand-in: its MIFARE layer (MPSDK.Protocol.RMifare.CRMifare), with a
// card of the UID, ATQA and SAK its creator gives it. The card gives the part of its UID of each
// cascade level ("88" then 3 bytes while more follow), is selected only by that part, and keeps
// the blocks and pages written to it (zeros until then). An authentication succeeds when a key of
// that type was loaded into the slot named.
using System.Collections.Generic;
using MPSDK.Coupler;

namespace MPSDK.Protocol.RMifare
{
    public class CRMifare : CR14443_TypeA, IRMifare
    {
        private const string Ok = "00000001";
        private const string Failed = "00000000";

        private readonly Dictionary<string, string> _keys = new Dictionary<string, string>();
        private readonly Dictionary<int, string> _blocks = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _pages = new Dictionary<int, string>();
        private string _lastError = string.Empty;

        public CRMifare(CCoupler coupler)
            : base(coupler)
        {
        }

        public string[] MifareRequest(string mode)
        {
            _coupler.Record("MifareRequest", mode);
            return new[] { Ok, (Atqa.Length * 4).ToString("X4") + Atqa };
        }

        public string[] AntiCollision(int nbBits)
        {
            _coupler.Record("AntiCollision", nbBits);
            return CascadeLevel(1);
        }

        public string[] AntiCollisionCl2(int nbBits)
        {
            _coupler.Record("AntiCollisionCl2", nbBits);
            return CascadeLevel(2);
        }

        public string[] AntiCollisionCl3(int nbBits)
        {
            _coupler.Record("AntiCollisionCl3", nbBits);
            return CascadeLevel(3);
        }

        public string[] MifareSelect(string uid)
        {
            _coupler.Record("MifareSelect", uid);
            return Select(1, uid);
        }

        public string[] MifareSelectCl2(string uid)
        {
            _coupler.Record("MifareSelectCl2", uid);
            return Select(2, uid);
        }

        public string[] MifareSelectCl3(string uid)
        {
            _coupler.Record("MifareSelectCl3", uid);
            return Select(3, uid);
        }

        public string[] MifareCompleteAnticollision()
        {
            _coupler.Record("MifareCompleteAnticollision");
            if (CascadeLevel(1)[0] != Ok)
                return new[] { Failed, string.Empty, string.Empty };
            return new[] { Ok, Uid, Sak };
        }

        public string MifareLoadKey(string keyType, string slot, string key)
        {
            _coupler.Record("MifareLoadKey", keyType, slot, key);
            _keys[keyType + int.Parse(slot, System.Globalization.NumberStyles.HexNumber)] = key;
            return Ok;
        }

        public string MifareAuthenticationSequence(string keyType, string slot, string blockAddress)
        {
            _coupler.Record("MifareAuthenticationSequence", keyType, slot, blockAddress);
            // Succeeds whenever a key of that type sits in the slot, whatever the key's value and
            // whatever the block. A MIFARE Classic card instead checks the key against the block's
            // sector trailer and fails on a wrong one.
            if (_keys.ContainsKey(keyType + int.Parse(slot, System.Globalization.NumberStyles.HexNumber)))
                return Ok;
            _lastError = "No key loaded in slot " + slot;
            return Failed;
        }

        public string[] MifareReadBlock(string block)
        {
            _coupler.Record("MifareReadBlock", block);
            // Answers with the block whether or not its sector was authenticated. A MIFARE Classic
            // card refuses the read until then.
            return new[] { Ok, Read(_blocks, Address(block), 32) };
        }

        public string MifareWriteBlock(string block, string data)
        {
            _coupler.Record("MifareWriteBlock", block, data);
            // Stores the data without any authentication or length check. A MIFARE Classic card
            // refuses a write to a sector that was not authenticated.
            _blocks[Address(block)] = data;
            return Ok;
        }

        public string MifareGetLastErrorCode()
        {
            _coupler.Record("MifareGetLastErrorCode");
            return _lastError;
        }

        public void MifareULAuthenticationSequence(string key1, string key2)
        {
            _coupler.Record("MifareULAuthenticationSequence", key1, key2);
        }

        public string MifareULReadPage(string page)
        {
            _coupler.Record("MifareULReadPage", page);
            var first = Address(page);
            var data = string.Empty;
            for (int i = 0; i < 4; i++)
                data += Read(_pages, first + i, 8);
            return data;
        }

        public void MifareULWritePage(string page, string data)
        {
            _coupler.Record("MifareULWritePage", page, data);
            _pages[Address(page)] = data;
        }

        public void MifareULWriteKey(string key1, string key2)
        {
            _coupler.Record("MifareULWriteKey", key1, key2);
        }

        private string[] CascadeLevel(int level)
        {
            var levels = Uid.Length / 8 + (Uid.Length > 8 ? 1 : 0);
            if (level > levels)
            {
                _lastError = "No answer at cascade level " + level;
                return new[] { Failed, string.Empty };
            }
            var start = (level - 1) * 6;
            return new[] { Ok, level < levels ? "88" + Uid.Substring(start, 6) : Uid.Substring(start) };
        }

        private string[] Select(int level, string uid)
        {
            var part = CascadeLevel(level);
            if (part[0] != Ok || part[1] != uid)
            {
                _lastError = "No card of UID " + uid;
                return new[] { Failed, string.Empty };
            }
            return new[] { Ok, part[1].StartsWith("88") ? "04" : Sak };
        }

        private static int Address(string hex)
        {
            return int.Parse(hex, System.Globalization.NumberStyles.HexNumber);
        }

        private static string Read(Dictionary<int, string> memory, int address, int length)
        {
            string data;
            return memory.TryGetValue(address, out data) ? data : new string('0', length);
        }
    }
}
