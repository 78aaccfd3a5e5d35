/*
 * Lists the four suits with fixed numbers 0 to 3, plus None as 4.
 */
namespace MinnesotaWhist
{
	public enum Suit
	{
		Diamonds = 0,
		Spades = 1,
		Hearts = 2,
		Clubs = 3,
		None = 4
	}
}
