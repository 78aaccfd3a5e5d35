namespace MinnesotaWhist
{
	using System.Threading;

	/// <summary>
	/// Computer opponent. Bidding runs on a separate thread; the other members are called by the
	/// game.
	/// </summary>
	public class EdwardAI : IPlayer
	{
		private Hand m_oHand;
		private Card m_oBidCard;
		private Trick m_oTrick;
		private bool m_bPlayHigh;
		private Thread m_oBidThread;
		private int m_iPlayerNumber = -1;
		private string m_sName = "Edward";
		private string m_sAvatarFile = "data/images/avatars/EdwardAvatar.png";

		public EdwardAI ( )
		{
			m_oHand = new Hand ( );
			m_oTrick = new Trick ( );
		}

		#region IPlayer Members

		public void StartHand ( )
		{
			// Resets per-hand state so nothing carries over from the previous hand.
			m_oHand.Cards.Clear ( );
			m_oBidCard = null;
			m_oTrick.Clear ( );
			// m_bPlayHigh is true only after PlayerGranded. When it is set, Edward leads high and
			// tries to win tricks; otherwise he aims to lose them.
			m_bPlayHigh = false;
		}

		public Card Play ( )
		{
			Card oCard = null;
			Card oTempCard = null;

			// If the trick is empty, play the lowest (or highest) card that won't sweep.
			if ( m_oTrick.Count == 0 )
			{
				if ( m_bPlayHigh )
				{
					// When leading, any suit may be played.
					oCard = HighCard ( );
				}
				else
				{
					oCard = LowCard ( );
				}
			}
			else
			{
				if ( m_bPlayHigh )
				{
					// See if I have the starting suit.
					oTempCard = HighCard ( m_oTrick.StartingSuit );
					// With none of the led suit, the lowest card in the hand is thrown off.
					if ( oTempCard == null )
					{
						oCard = LowCard ( );
					}
					// See if I have a card to try and take the trick.
					else if ( oTempCard.CompareTo ( m_oTrick.HighCard ) > 0 )
					{
						oCard = oTempCard;
					}
					else
					{
						// That's it.  Play low.
						oCard = LowCard ( m_oTrick.StartingSuit );
					}
				}
				else // I will try to lose the trick.
				{
					// See if I have the starting suit.
					oTempCard = HighCard ( m_oTrick.StartingSuit );
					if ( oTempCard == null )
					{
						// I don't have the starting suit, so throw off my highest card.
						oCard = HighCard ( );
					}
					// If my high card is below the trick's high card, play it.
					else if ( oTempCard.CompareTo ( m_oTrick.HighCard ) < 0 )
					{
						oCard = oTempCard;
					}
					else
					{
						// Play the highest card of the suit that doesn't sweep.
						oCard = oTempCard;
						for ( int i = 0; i < m_oHand.Count; ++i )
						{
							oTempCard = m_oHand.Cards [ i ];
							if ( oTempCard.Suit == m_oTrick.StartingSuit )
							{
								// There are two pair of tests for a highest non-sweeping card: 
								//   If the higher card is not the trick card, but is higher than the lower, then set.
								//   If the lower card is the highest card, then the higher card must be lower than the trick
								if ( ( oTempCard.CompareTo ( oCard ) > 0 && oTempCard.CompareTo ( m_oTrick.HighCard ) < 0 ) ||
									( oTempCard.CompareTo ( oCard ) < 0 && oCard.CompareTo ( m_oTrick.HighCard ) > 0 ) )
								{
									oCard = oTempCard;
								}
							}
						}
					}
				}
			}

			// Deal and HandScore also lock the hand, so the card list is never changed by two
			// callers at once.
			lock ( m_oHand )
			{
				m_oHand.Cards.Remove ( oCard );
			}

			return oCard;
		}

		public void Deal ( Card oCard )
		{
			lock ( m_oHand )
			{
				m_oHand.Cards.Add ( oCard );
			}
		}

		public void InvalidCard ( Card oCard )
		{
			// Edward is a smart bot, so should never play an invalid card.  If would not know what to do if he did.
			throw new System.Exception ( "Invalid card error!" );
		}

		public void CardPlayed ( Card oCard, int iPlayer )
		{
			m_oTrick.Played ( oCard, iPlayer );
		}

		public void TrickWon ( int iPlayer )
		{
			m_oTrick.Clear ( );
		}

		public Card ShowBid ( )
		{
			return m_oBidCard;
		}

		public void BidDecide ( )
		{
			m_bPlayHigh = false;

			m_oBidThread = new Thread ( new ThreadStart ( BidThread ) );
			m_oBidThread.Start ( );
		}

		public bool IsBidReady ( )
		{
			// Set only when BidThread finishes.
			return ( m_oBidCard != null );
		}

		public void PlayerGranded ( int iPlayer )
		{
			m_bPlayHigh = true;
		}

		public void HandScore ( int iTeam, int iScore )
		{
			lock ( m_oHand )
			{
				// The bid card is cleared under the same lock as the hand.
				m_oHand.Cards.Clear ( );
				m_oBidCard = null;
			}
		}

		public void SetPlayerNumber ( int iPlayerNumber )
		{
			m_iPlayerNumber = iPlayerNumber;
		}

		public string GetName ( )
		{
			return m_sName;
		}

		public void SetName ( string sName )
		{
			m_sName = sName;
		}

		public string GetAvatarFile ( )
		{
			return m_sAvatarFile;
		}

		public void GameWon ( int iTeam )
		{
			// Nothing to do really.
		}

		public Hand GetHand ( )
		{
			return m_oHand;
		}

		public void PlayerBidReady ( int iPlayer )
		{
		}

		public void PlayerBidShown ( int iPlayer )
		{
		}

		#endregion

		private Card HighCard ( )
		{
			Card oHighCard = null;
			Card oTempCard = null;

			for ( int i = 0; i < m_oHand.Count; ++i )
			{
				oTempCard = m_oHand.Cards [ i ];
				// The first Ace found wins over all others. Among non-Aces, the first card seen
				// keeps its place on equal values.
				if ( ( oHighCard == null ) ||
					( oHighCard != null && ( oTempCard.Value == 1 || ( oTempCard.Value > oHighCard.Value && oHighCard.Value != 1 ) ) ) )
				{
					oHighCard = oTempCard;
				}
			}
			return oHighCard;
		}

		private Card HighCard ( Suit eSuit )
		{
			Card oHighCard = null;
			Card oTempCard = null;

			// Hand will not be sorted, need to look for starting card.
			for ( int i = 0; i < m_oHand.Count; ++i )
			{
				oTempCard = m_oHand.Cards [ i ];
				if ( oTempCard.Suit == eSuit )
				{
					if ( ( oHighCard == null ) ||
						( oHighCard != null && ( oTempCard.Value == 1 || ( oTempCard.Value > oHighCard.Value && oHighCard.Value != 1 ) ) ) )
					{
						oHighCard = oTempCard;
					}
				}
			}
			return oHighCard;
		}

		private Card LowCard ( )
		{
			Card oLowCard = null;
			Card oTempCard = null;

			for ( int i = 0; i < m_oHand.Count; ++i )
			{
				oTempCard = m_oHand.Cards [ i ];
				// Aces are avoided. One is returned only when every card in the hand is an Ace.
				if ( ( oLowCard == null ) ||
					( oLowCard != null && ( ( oTempCard.Value < oLowCard.Value && oTempCard.Value != 1 && oLowCard.Value != 1 ) ||
								( oLowCard.Value == 1 && oTempCard.Value != 1 ) ) ) )
				{
					oLowCard = oTempCard;
				}
			}
			return oLowCard;
		}

		private Card LowCard ( Suit eSuit )
		{
			Card oLowCard = null;
			Card oTempCard = null;

			for ( int i = 0; i < m_oHand.Count; ++i )
			{
				oTempCard = m_oHand.Cards [ i ];
				if ( oTempCard.Suit == eSuit )
				{
					if ( ( oLowCard == null ) ||
						( oLowCard != null && ( ( oTempCard.Value < oLowCard.Value && oTempCard.Value != 1 && oLowCard.Value != 1 ) ||
									( oLowCard.Value == 1 && oTempCard.Value != 1 ) ) ) )
					{
						oLowCard = oTempCard;
					}
				}
			}
			return oLowCard;
		}

		/// <summary>
		/// Runs on its own thread. m_oBidCard stays null until the final assignment, so IsBidReady
		/// reports only a finished bid.
		/// </summary>
		private void BidThread ( )
		{
			int iWeight = 0;
			Card oTempCard = null;
			Card oBid = null;
			bool bPlayHigh = false;

			// First hand.  Sort it.
			m_oHand.ReverseSort ( );
			m_oBidCard = null;

			// Decide whether I want to play high or low.
			for ( int i = 0; i < m_oHand.Count; ++i )
			{
				oTempCard = m_oHand.Cards [ i ];
				if ( oTempCard.Value == 1 )
				{
					// Weights: Ace 4, King 3, Queen 2, Jack 1. Example: two Aces, a King, a Queen
					// and a Jack give 4+4+3+2+1 = 14.
					iWeight += 4;
				}
				else if ( oTempCard.Value == 13 )
				{
					iWeight += 3;
				}
				else if ( oTempCard.Value == 12 )
				{
					iWeight += 2;
				}
				else if ( oTempCard.Value == 11 )
				{
					iWeight += 1;
				}
			}

			// If I computed a higher weight for high cards, then I will play high.
			if ( iWeight >= 13 )
			{
				bPlayHigh = true;
			}
			else
			{
				bPlayHigh = false;
			}

			for ( int i = 0; i < m_oHand.Count; ++i )
			{
				oTempCard = m_oHand.Cards [ i ];
				if ( oBid == null )
				{
					// If I need to play high, then look for the lowest black card.
					if ( bPlayHigh )
					{
						// Black cards grand.
						if ( oTempCard.Suit == Suit.Clubs || oTempCard.Suit == Suit.Spades )
						{
							oBid = oTempCard;
						}
					}
					// If I need to play low, then look for the lowest red card.
					else
					{
						// Red cards do not grand.
						if ( oTempCard.Suit == Suit.Hearts || oTempCard.Suit == Suit.Diamonds )
						{
							oBid = oTempCard;
						}
					}
				}
				else
				{
					// If I need to play high, then look for the lowest black card.
					if ( bPlayHigh )
					{
						// Black cards grand.
						if ( oTempCard.Suit == Suit.Clubs || oTempCard.Suit == Suit.Spades )
						{
							// Want to try to get an Ace rather than discard it.
							if ( oBid.Value == 1 || ( oBid.Value > oTempCard.Value && oTempCard.Value != 1 ) )
							{
								oBid = oTempCard;
							}
						}
					}
					// If I need to play low, then look for the lowest red card.
					else
					{
						// Red cards do not grand.
						if ( oTempCard.Suit == Suit.Hearts || oTempCard.Suit == Suit.Diamonds )
						{
							// Want to try to get an Ace rather than discard it.
							if ( oBid.Value == 1 || ( oBid.Value > oTempCard.Value && oTempCard.Value != 1 ) )
							{
								oBid = oTempCard;
							}
						}
					}
				}
			}

			// With no card of that colour, bid the lowest card of the other colour.
			if ( oBid == null )
			{
				oBid = LowCard ( );
			}

			m_oBidCard = oBid;
		}
	}
}
