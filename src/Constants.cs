/*
 * Layout sizes for a card, card overlap, the playing-area border and a hand's width.
 */
namespace MinnesotaWhist
{
	internal class Constants
	{
		public const int CardWidth        = 72;
		public const int CardHeight       = 96;
		public const int CardOverlap      = 14;
		public const int PlayingAreaBorder = 20;
		public const int HandWidth        = 240;
    }
}
