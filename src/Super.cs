using System;

// The game's big number: a float mantissa (1 to 10, or 0) times ten to an int exponent, so cash
// and costs can grow far past what a float holds. The default value is zero.
[Serializable]
public struct Super {
	public float Mantissa;
	public int TotalExponent;

	// The unit letters of Game.ToUnit, one per power of 1000
	static readonly string[] Units = new string[]{ "E", "K", "M", "B", "T", "q", "Q", "s", "S", "o", "N", "d", "U", "D", "x", "y", "z", "*", "&", "^", "#", "@", "!", "w", "e", "r", "i", "p", "a", "f", "g", "h", "c", "v", "W", "E", "R", "P", "A", "F", "G", "H", "C", "V", "~", "`", ";", "k", "m", "b", "t", "n", "u", "X", "Y", "Z" };

	public Super (float Value) { this = Make(Value, 0); }
	public Super (float Mantissa, int Exponent) { this = Make(Mantissa, Exponent); }

	// Brings the mantissa to 1 <= |M| < 10; an infinity takes the largest exponent so it compares above every number
	static Super Make (double M, long E) {
		Super S;
		if(M == 0 || double.IsNaN(M)) { S.Mantissa = (float)M; S.TotalExponent = 0; return S; }
		if(double.IsInfinity(M)) { S.Mantissa = (float)M; S.TotalExponent = int.MaxValue; return S; }
		var Shift = (int)Math.Floor(Math.Log10(Math.Abs(M)));
		M /= Math.Pow(10, Shift);
		if(Math.Abs(M) >= 10) { M /= 10; Shift++; }
		if(Math.Abs(M) < 1) { M *= 10; Shift--; }
		S.Mantissa = (float)M;
		if(Math.Abs(S.Mantissa) >= 10f) { S.Mantissa = (float)(M / 10); Shift++; }
		S.TotalExponent = (int)Math.Clamp(E + Shift, int.MinValue, int.MaxValue);
		return S;
	}

	public static implicit operator Super (float Value) { return new Super(Value); }
	public static implicit operator Super (int Value) { return Make(Value, 0); }

	public static Super operator + (Super A, Super B) {
		if(A.Mantissa == 0) return B;
		if(B.Mantissa == 0) return A;
		if(A.TotalExponent < B.TotalExponent) { var T = A; A = B; B = T; }
		// A float keeps about seven digits, so a number ten digits smaller changes nothing
		long Gap = (long)A.TotalExponent - B.TotalExponent;
		if(Gap > 9) return A;
		return Make(A.Mantissa + B.Mantissa * Math.Pow(10, -Gap), A.TotalExponent);
	}
	public static Super operator - (Super A) { A.Mantissa = -A.Mantissa; return A; }
	public static Super operator - (Super A, Super B) { return A + -B; }
	public static Super operator * (Super A, Super B) { return Make((double)A.Mantissa * B.Mantissa, (long)A.TotalExponent + B.TotalExponent); }
	public static Super operator / (Super A, Super B) { return Make((double)A.Mantissa / B.Mantissa, (long)A.TotalExponent - B.TotalExponent); }

	static int Compare (Super A, Super B) {
		int SignA = A.Mantissa > 0 ? 1 : A.Mantissa < 0 ? -1 : 0;
		int SignB = B.Mantissa > 0 ? 1 : B.Mantissa < 0 ? -1 : 0;
		if(SignA != SignB) return SignA < SignB ? -1 : 1;
		if(A.TotalExponent != B.TotalExponent) return A.TotalExponent > B.TotalExponent ? SignA : -SignA;
		return A.Mantissa.CompareTo(B.Mantissa);
	}
	public static bool operator < (Super A, Super B) { return Compare(A, B) < 0; }
	public static bool operator > (Super A, Super B) { return Compare(A, B) > 0; }
	public static bool operator <= (Super A, Super B) { return Compare(A, B) <= 0; }
	public static bool operator >= (Super A, Super B) { return Compare(A, B) >= 0; }
	public static bool operator == (Super A, Super B) { return Compare(A, B) == 0; }
	public static bool operator != (Super A, Super B) { return Compare(A, B) != 0; }
	public override bool Equals (object Other) { return Other is Super && this == (Super)Other; }
	public override int GetHashCode () { return Mantissa.GetHashCode() ^ TotalExponent; }

	// Base to the power N through logarithms, so the result never overflows
	public static Super Pow (float Base, int N) {
		if(N == 0) return new Super(1f);
		if(Base == 0) return new Super(0f);
		double L = N * Math.Log10(Math.Abs(Base));
		double E = Math.Floor(L);
		return Make((Base < 0 && N % 2 != 0 ? -1 : 1) * Math.Pow(10, L - E), (long)E);
	}

	public static Super Clamp (Super Value, Super Min, Super Max) {
		if(Value < Min) return Min;
		if(Value > Max) return Max;
		return Value;
	}
	public static Super Abs (Super Value) { Value.Mantissa = Math.Abs(Value.Mantissa); return Value; }
	public static Super Lerp (Super A, Super B, float T) { return A + (B - A) * Math.Clamp(T, 0f, 1f); }

	// Nearest whole number, halves to even as Mathf.Round; past seven digits a float holds no fraction
	public static Super Round (Super Value) {
		if(Value.TotalExponent >= 7) return Value;
		return Make(Math.Round(Value.Mantissa * Math.Pow(10, Value.TotalExponent)), 0);
	}

	// The number that Text shows, as a Super
	public static Super Even (Super Value) {
		int Unit;
		var Shown = Make((double)Digits(Value, out Unit), Unit * 3L);
		return Value.Mantissa < 0 ? -Shown : Shown;
	}

	public float ToFloat () { return (float)(Mantissa * Math.Pow(10, TotalExponent)); }
	public static float ToFloat (Super Value) { return Value.ToFloat(); }

	// The size shown in units of 1000^Unit: below 1000 whole, else floored to two decimals, as Game.ToUnit
	static decimal Digits (Super Value, out int Unit) {
		Unit = Value.TotalExponent < 3 ? 0 : Value.TotalExponent / 3;
		if(Value.TotalExponent < -1) return 0;
		var Shift = Value.TotalExponent - Unit * 3;
		var Scale = Shift < 0 ? 0.1 : Shift == 1 ? 10 : Shift == 2 ? 100 : 1;
		var Mantissa = Math.Abs(Value.Mantissa);
		var Hundredths = Math.Floor(Mantissa * Scale * 100);
		// A mantissa that is the nearest float to the next hundredth stands for it: 4.56f is 4.5599999
		if((float)((Hundredths + 1) / 100 / Scale) == Mantissa) Hundredths++;
		var D = (decimal)Hundredths / 100;
		// Below 1000 Game.ToUnit shows the floored hundredths with "F0", which rounds halves to even
		return Unit == 0 ? Math.Round(D) : D;
	}

	public string Text () {
		int Unit;
		var D = Digits(this, out Unit);
		var Sign = Mantissa < 0 && D != 0 ? "-" : "";
		if(Unit == 0) return Sign + D.ToString("F0");
		// Past the end of the table the letter doubles once per turn, as in Game.ToUnit
		var NumTimes = Unit / Units.Length;
		var FinalUnit = Units[Unit % Units.Length];
		for(var j = 0; j < NumTimes; j++) FinalUnit += FinalUnit;
		return Sign + D.ToString("F2") + FinalUnit;
	}
	public override string ToString () { return Text(); }
	public static string SuperString (Super Value) { return Value.Text(); }
}
