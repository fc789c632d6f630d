/// <summary>
/// Match flags; HasSymbolAndMatch is 3, the bitwise union of HasSymbol and HasMatch.
/// </summary>
internal enum MatchState
{
	HasSymbol = 1,
	HasMatch = 2,
	HasSymbolAndMatch = 3
}
