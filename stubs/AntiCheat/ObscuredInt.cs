// Stand-in for the Anti-Cheat Toolkit's ObscuredInt: a small working replacement that keeps the
// value XOR-ed with a per-value key in memory and converts to and from int.
namespace CodeStage.AntiCheat.ObscuredTypes {

	public struct ObscuredInt : System.IEquatable<ObscuredInt> {

		// default(ObscuredInt) has key 0 and hidden 0, so it reads as 0.
		int currentKey;
		int hiddenValue;

		ObscuredInt (int value) {
			currentKey = System.Random.Shared.Next(1, int.MaxValue);
			hiddenValue = value ^ currentKey;
		}

		int Value {
			get { return hiddenValue ^ currentKey; }
		}

		public static implicit operator ObscuredInt (int value) {
			return new ObscuredInt(value);
		}

		public static implicit operator int (ObscuredInt value) {
			return value.Value;
		}

		public static ObscuredInt operator ++ (ObscuredInt input) {
			return new ObscuredInt(input.Value + 1);
		}

		public static ObscuredInt operator -- (ObscuredInt input) {
			return new ObscuredInt(input.Value - 1);
		}

		public bool Equals (ObscuredInt other) {
			return Value == other.Value;
		}

		public override bool Equals (object obj) {
			return obj is ObscuredInt && Equals((ObscuredInt)obj);
		}

		public override int GetHashCode () {
			return Value.GetHashCode();
		}

		public override string ToString () {
			return Value.ToString();
		}
	}
}
