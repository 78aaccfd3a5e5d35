/*
 * Loads 53 card images into one shared static array, indexed as suit times 13 plus value minus 1,
 * with the card back at index 52. LoadCards must run before either getter, or they index a null
 * array.
 */
namespace MinnesotaWhist
{
	using System.Windows.Media.Imaging;
	using System;

	public class CardImageCollection
	{
		private static BitmapImage[] g_oBitmapImages;

		public static void LoadCards ( string sDeck )
		{
			// Load all 52 cards and 1 card back.
			// Card images are in order of diamonds, spades, hearts, clubs, then back.

			string sDeckPath = string.Format ( "data/cards/{0}", sDeck );
			string sFilename = string.Empty;
			string sPath = string.Empty;

			g_oBitmapImages = new BitmapImage [ 53 ];

			for ( int i = 0; i < 52; ++i )
			{
				int iValue;
				int iSuit = ( i / 13 );

				// i % 13 gives 0 to 12, so iValue + 1 is the card value. For example, i = 14 is
				// suit 1 with value 2.
				iValue = ( i % 13 );
				sFilename = Card.GetImageFilename ( ( Suit ) iSuit, iValue + 1 );
				sPath = string.Format ( "{0}/{1}", sDeckPath, sFilename );
				g_oBitmapImages [ i ] = ImageLoader.LoadImage ( sPath );
			}

			sPath = string.Format ( "{0}/back.png", sDeckPath );
			g_oBitmapImages [ 52 ] = new BitmapImage ( new Uri ( sPath, UriKind.RelativeOrAbsolute ) );
		}

		public static BitmapImage GetCardBackBitmapImage ( )
		{
			return g_oBitmapImages [ 52 ];
		}

		public static BitmapImage GetCardBitmapImage ( Card oCard )
		{
			return g_oBitmapImages [ ( ( int ) oCard.Suit * 13 + oCard.Value - 1 ) ];
		}
	}
}
