/*
 * Builds an ordered 52-card deck, shuffles it with 400 random swaps and deals from the end of the
 * array. Count tracks how many cards are left to draw.
 */
namespace MinnesotaWhist
{
	using System;

	public class Deck
	{
		private Card[] m_oyCards;
		private int m_iNumCards;

		public int Count
		{
			get { return m_iNumCards; }
		}

		public Deck ( )
		{
			m_oyCards = new Card [ 52 ];

			// Build the deck.
			for ( int i = 0; i < 4; ++i )
			{
				for ( int j = 0; j < 13; ++j )
				{
					m_oyCards [ ( i * 13 ) + j ] = new Card ( ( Suit ) i, j + 1 );
				}
			}
			m_iNumCards = 52;
		}

		public void Shuffle ( )
		{
			// Shuffle the array.
			Random oRandom = new Random ( );
			Card oTempCard;
			int iRand1;
			int iRand2;

			// Shuffling 400 times should be enough.
			for ( int i = 0; i < 400; ++i )
			{
				iRand1 = ( int ) ( oRandom.NextDouble ( ) * 52 );
				iRand2 = ( int ) ( oRandom.NextDouble ( ) * 52 );

				oTempCard = m_oyCards [ iRand1 ];
				m_oyCards [ iRand1 ] = m_oyCards [ iRand2 ];
				m_oyCards [ iRand2 ] = oTempCard;
			}
		}

		public Card Draw ( )
		{
			Card oCard;

			if ( m_iNumCards > 0 )
			{
				// Deals from the highest index down, so the first Draw returns index 51. Drawn
				// cards stay in the array and are hidden only by the lower count.
				oCard = m_oyCards [ m_iNumCards - 1 ];
				--m_iNumCards;
			}
			else
			{
				throw new Exception ( "No more cards to draw!" );
			}
			return oCard;
		}
	}
}
