// Stand-in for the Anti-Cheat Toolkit's ObscuredInt: an int kept in memory under a random key.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        static System.Random keys = new System.Random();
        readonly int cryptoKey, hidden;

        ObscuredInt(int value)
        {
            cryptoKey = keys.Next();
            hidden = value ^ cryptoKey;
        }

        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt value) => value.hidden ^ value.cryptoKey;
    }
}
