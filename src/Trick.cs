/*
 * Holds the cards of one trick in four slots indexed by player number and works out who takes it.
 * The first card passed to Played while every slot is empty fixes the led suit. HighCard and
 * WinningPlayer then count only cards of that suit, so a card of another suit never wins. Clear
 * must run between tricks, because Played resets the led suit only when all slots are empty.
 */
using System;

namespace MinnesotaWhist
{
   public class Trick
   {
      #region Public Members
      public Suit StartingSuit
      {
         get { return m_eSuitPlayed; }
      }
      /// <summary>
      /// Counts the filled slots, so 0 means nothing has been led yet.
      /// </summary>
      public int Count
      {
         get
         {
            int iCount = 0;
            for (int i = 0; i < 4; i++)
            {
               if (m_oCards[i] != null)
               {
                  iCount++;
               }
            }
            return iCount;
         }
      }
      public Card[] Cards
      {
         get { return m_oCards; }
      }
      /// <summary>
      /// Highest card of the led suit so far, ranked by Card.CompareTo; null while the trick is
      /// empty.
      /// </summary>
      public Card HighCard
      {
         get
         {
            Card oHigh = null;
            Card oCard = null;
            for (int i = 0; i < 4; i++)
            {
               oCard = m_oCards[i];
               if (oCard != null)
               {
                  if ((oHigh == null) && (oCard.Suit == StartingSuit))
                  {
                     //start with first card in the suit as the high
                     oHigh = oCard;
                  }
                  else if ((oHigh != null) && (oHigh.Suit == oCard.Suit) && (oCard.CompareTo(oHigh) > 0))
                  {
                     oHigh = oCard;
                  }
               }
            }
            return oHigh;
         }
      }
      #endregion

      #region Constructors
      public Trick()
      {
         m_oCards = new Card[4];
         // Suit.None and -1 mark a trick with no card yet.
         m_eSuitPlayed = Suit.None;
         m_iPlayerStarted = -1;
      }
      #endregion

      #region Public Methods

      public void Clear()
      {
         for (int i = 0; i < 4; i++)
         {
            m_oCards[i] = null;
         }
         m_eSuitPlayed = Suit.None;
         m_iPlayerStarted = -1;
      }
      public bool IsClear()
      {
         bool bClear = true;
         for (int i = 0; i < 4; i++)
         {
            if (m_oCards[i] != null)
            {
               bClear = false;
               break;
            }
         }
         return bClear;
      }
      public bool IsDone()
      {
         bool bDone = true;
         for (int i = 0; i < 4; i++)
         {
            if (m_oCards[i] == null)
            {
               bDone = false;
               break;
            }
         }
         return bDone;
      }
      public void Played(Card oCard, int iPlayer)
      {
         if (IsClear())
         {
            m_eSuitPlayed = oCard.Suit;
            m_iPlayerStarted = iPlayer;
         }
         // A second card for the same player overwrites that slot, and an iPlayer outside 0 to 3
         // throws IndexOutOfRangeException.
         m_oCards[iPlayer] = oCard;
      }
      /// <summary>
      /// Returns the slot index of the highest led-suit card and throws unless all four slots are
      /// filled. Example: player 2 leads hearts, player 0 plays a higher heart and player 3 a
      /// spade, so player 0 wins.
      /// </summary>
      public int WinningPlayer()
      {
         int iWinner = 0;
         Card oHigh = null;
         Card oCard = null;

         if (IsDone())
         {
            for (int i = 0; i < 4; i++)
            {
               oCard = m_oCards[i];
               if ((oHigh == null) && (oCard.Suit == m_eSuitPlayed))
               {
                  oHigh = oCard;
                  iWinner = i;
               }
               else if ((oHigh != null) && (oCard.Suit == oHigh.Suit) && (oCard.CompareTo(oHigh) > 0))
               {
                  oHigh = oCard;
                  iWinner = i;
               }
            }
            return iWinner;
         }
         else
         {
            throw new Exception("Must play 4 cards first!");
         }
      }
      #endregion
      #region Private Members
      private Suit m_eSuitPlayed;
      private Card[] m_oCards;
      private int m_iPlayerStarted;
      #endregion
   }
}
