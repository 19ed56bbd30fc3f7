// Stand-in for the anti-cheat kit's ObscuredInt: an int held XORed with a key of its own, so that
// the plain value is not in memory.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes {
    public struct ObscuredInt {
        private int cryptoKey;
        private int hiddenValue;

        public static implicit operator ObscuredInt(int value) {
            int key = Random.Shared.Next();
            return new ObscuredInt { cryptoKey = key, hiddenValue = value ^ key };
        }

        public static implicit operator int(ObscuredInt value) {
            return value.hiddenValue ^ value.cryptoKey;
        }
    }
}
