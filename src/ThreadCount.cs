/// <summary>
/// How threads are allocated.
/// </summary>
public enum ThreadCount {
	/// <summary>
	/// Negative values select automatic modes. Zero and above are literal thread counts.
	/// </summary>
	AutomaticLowLoad = -1,
	AutomaticHighLoad = -2,
	None = 0,
	One = 1,
	Two = 2,
	Three = 3,
	Four = 4,
	Five = 5,
	Six = 6,
	Seven = 7,
	Eight = 8
}
