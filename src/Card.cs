/*
 * Represents a playing card as a suit and a number value, which Deck creates as 1 to 13 with 1 as
 * the ace. It orders cards so that an ace outranks a king within a suit, and it orders cards of
 * different suits by the Suit enum. It also builds display text and image filenames from the
 * value.
 */
namespace MinnesotaWhist
{
	using System;

	public class Card : IComparable
	{
		private Suit m_eSuit;
		private int m_iValue;

		public Suit Suit
		{
			get { return m_eSuit; }
			set { m_eSuit = value; }
		}

		public int Value
		{
			get { return m_iValue; }
			set { m_iValue = value; }
		}

		public Card ( Suit eSuit, int iValue )
		{
			m_eSuit = eSuit;
			m_iValue = iValue;
		}

		/// <summary>
		/// Returns a positive number when this card ranks above obj. For example, the ace (1)
		/// against the king (13) of the same suit returns 1, and for different suits the values are
		/// ignored.
		/// </summary>
		public int CompareTo ( object obj )
		{
			if ( obj is Card )
			{
				Card oCard = ( Card ) obj;

				// If the cards are equal, return 0.
				if ( oCard.Suit == Suit && oCard.Value == Value )
				{
					return 0;
				}
				// If one card is an Ace and the other is not, the Ace is the largest card.
				else if ( oCard.Suit == Suit && oCard.Value == 1 )
				{
					return -1;
				}
				else if ( oCard.Suit == Suit && Value == 1 )
				{
					return 1;
				}
				else if ( oCard.Suit == Suit && oCard.Value < Value )
				{
					return 1;
				}
				else if ( oCard.Suit == Suit && oCard.Value > Value )
				{
					return -1;
				}
				else
				{
					return Suit.CompareTo ( oCard.Suit );
				}
			}
			else
			{
				// A null argument also ends here, since null is not a Card.
				throw new Exception ( "Object is not a Card." );
			}
		}

		/// <summary>
		/// Maps 1, 11, 12 and 13 to letters and any other value to its digits, so 10 gives "10".
		/// </summary>
		private static string ValueString ( int iValue )
		{
			switch ( iValue )
			{
				case 1:		// Ace will be considered the highest card.
				{
					return "A";
				}
				case 11:
				{
					return "J";
				}
				case 12:
				{
					return "Q";
				}
				case 13:
				{
					return "K";
				}
				default:
				{
					return iValue.ToString ( );
				}
			}
		}

		public static string GetImageFilename ( Suit eSuit, int iValue )
		{
			// For example, Hearts with 12 gives "hearts-q.png". CardImageCollection builds its
			// file paths with this method.
			return string.Format ( "{0}-{1}.png", eSuit.ToString ( ).ToLower ( ), ValueString ( iValue ).ToLower ( ) );
		}

		public override string ToString ( )
		{
			return ValueString ( Value ) + " " + Suit.ToString ( );
		}

		public string ToString ( string sFormat )
		{
			if ( sFormat == "s" )
			{
				// Short form: the value text plus the first letter of the suit name, so 10 of
				// Spades gives "10S".
				return ValueString ( Value ) + Suit.ToString ( ).Substring ( 0, 1 );
			}
			else if ( sFormat == "l" )
			{
				return ToString ( );
			}
			else
			{
				throw new Exception ( "Invalid format string" );
			}
		}
	}
}
