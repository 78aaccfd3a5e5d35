/*
 * Computer player that picks every card by fixed high/low rules. The game deals cards in through
 * Deal and reports each played card through CardPlayed, so the private Trick can track the led
 * suit and the current best card. Play then picks a card from the hand and removes it. BidDecide
 * starts a background thread that scores the hand and stores a bid card. IsBidReady turns true
 * only once that card is stored, and ShowBid returns it. Changes to the hand in Deal, Play and
 * HandScore are made under a lock on the hand.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace MinnesotaWhist
{
   public class BillyAI : IPlayer
   {
      #region Public Properties

      #endregion

      #region Constructors
      public BillyAI()
      {
         // The hand and trick are created once and reused for every deal; StartHand, TrickWon and
         // HandScore empty them rather than replacing them.
         m_oHand = new Hand();
         m_oTrick = new Trick();
      }
      #endregion

      #region Public Methods
      public void StartHand()
      {
         m_oHand.Cards.Clear();
         m_oBidCard = null;
         m_oTrick.Clear();
         // Each hand starts in low mode, and only PlayerGranded switches it to high play.
         m_bPlayHigh = false;
      }
      public Card Play()
      {
         Card oCard = null;
         Card oHigh = null;
         Card oSmall = null;

         // When leading, high play leads the strongest card in the hand and low play the weakest.
         // HighCard and LowCard both rank aces above kings.
         if (m_oTrick.Count == 0)//first to play
         {
            if (m_bPlayHigh)
            {
               oCard = HighCard();
            }
            else
            {
               oCard = LowCard();
            }
         }
         else
         {
            if (m_bPlayHigh)
            {
               // When high, a void in the led suit discards the weakest card. Holding the suit,
               // the top card of that suit is played only if it beats the trick's current high
               // card; otherwise the lowest card of the suit is given up.
               oHigh = HighCard(m_oTrick.StartingSuit);
               if (oHigh == null)//don't have starting suit
               {
                  oCard = LowCard();
               }
               else if (oHigh.CompareTo(m_oTrick.HighCard) > 0)
               {
                  oCard = oHigh;
               }
               else
               {
                  oCard = LowCard(m_oTrick.StartingSuit);
               }
            }
            else//playing low
            {
               // When low, a void in the led suit throws away the strongest card in the hand. A
               // top card of the suit that already ranks below the trick's high card is played as
               // it is.
               oHigh = HighCard(m_oTrick.StartingSuit);
               if (oHigh == null)//don't have starting suit
               {
                  oCard = HighCard();
               }
               else if (oHigh.CompareTo(m_oTrick.HighCard) < 0)
               {
                  oCard = oHigh;
               }
               else
               {
                  // The search starts at the suit's top card and walks the hand. It drops to a
                  // smaller card of the suit while the current pick still beats the trick's high
                  // card, and rises to a larger one that stays under that high card. Example: with
                  // the trick's high card a 9 and hearts K, 4, 8 held in that order, the pick goes
                  // K, then 4 (K beats 9), then 8 (above 4, under 9), so the 8 is played.
                  oCard = oHigh;
                  for (int i = 0; i < m_oHand.Count; i++)
                  {
                     oSmall = m_oHand.Cards[i];
                     if (oSmall.Suit == m_oTrick.StartingSuit)
                     {
                        if ((oSmall.CompareTo(oCard) > 0) && (oSmall.CompareTo(m_oTrick.HighCard) < 0))
                        {
                           oCard = oSmall;
                        }
                        else if((oSmall.CompareTo(oCard) < 0) && (oCard.CompareTo(m_oTrick.HighCard) > 0))
                        {
                           oCard = oSmall;
                        }
                     }
                  }
               }
            }
         }

         // Uses the same lock on the hand as Deal and HandScore.
         lock (m_oHand)
         {
            m_oHand.Cards.Remove(oCard);
         }

         return oCard;
      }
      public void Deal(Card oCard)
      {
         lock (m_oHand)
         {
            m_oHand.Cards.Add(oCard);
         }
      }
      public void InvalidCard(Card oCard)
      {
         // A rejected card is not retried: this raises an exception instead of choosing again.
         throw new Exception("Invalid card error!");
      }
      public void CardPlayed(Card oCard, int iPlayer)
      {
         // iPlayer selects one of the trick's four slots. The first card reported into an empty
         // trick fixes the led suit that Play follows.
         m_oTrick.Played(oCard, iPlayer);
      }
      public void TrickWon(int iPlayer)
      {
         // Emptying the trick on every win makes the next reported card the new lead.
         m_oTrick.Clear();
      }
      public Card ShowBid()
      {
         return m_oBidCard;
      }
      public void BidDecide()
      {
         m_bPlayHigh = false;
         // m_oBidCard stays null until BidThread finishes, which is what IsBidReady reports.
         m_oBidThread = new Thread(BidThread);
         m_oBidThread.Start();
      }
      public bool IsBidReady()
      {
         return (m_oBidCard != null);
      }
      public void PlayerGranded(int iPlayer)
      {
         m_bPlayHigh = true;
      }
      public void HandScore(int iTeam, int iScore)
      {
         lock (m_oHand)
         {
            m_oHand.Cards.Clear();
            // Clearing the bid card makes IsBidReady false again until the next BidDecide.
            m_oBidCard = null;
         }
      }
      public void SetPlayerNumber(int iPlayerNumber)
      {
         m_iPlayerNumber = iPlayerNumber;
      }
      public string GetName()
      {
         return m_sName;
      }
      public void SetName(string sName)
      {
         m_sName = sName;
      }
      public string GetAvatarFile()
      {
         return m_sAvatarFile;
      }
      public void GameWon(int iTeam)
      {
      }
      public Hand GetHand()
      {
         return m_oHand;
      }
      public void PlayerBidReady(int iPlayer)
      {
      }
      public void PlayerBidShown(int iPlayer)
      {
      }
      #endregion

      #region Private Properties
      #endregion

      #region Private Methods
      /// <summary>
      /// Picks the strongest card in the whole hand, with aces (Value 1) above kings. The first
      /// card seeds the pick, any ace replaces it, and a higher value replaces it only while the
      /// pick is not an ace. Returns null on an empty hand.
      /// </summary>
      private Card HighCard()
      {
         Card oCard = null;
         Card oHigh = null;
         //high card logic
         for (int i = 0; i < m_oHand.Count; i++)//brute force algorithm
         {
            oCard = m_oHand.Cards[i];
            if (oHigh == null)
            {
               oHigh = oCard;
            }
            else if ((oHigh != null) && (oCard.Value == 1))
            {
               oHigh = oCard;
            }
            else if ((oCard.Value > oHigh.Value) && (oHigh.Value != 1))
            {
               oHigh = oCard;
            }
         }
         return oHigh;
      }
      /// <summary>
      /// Same ranking limited to eSuit. It returns null when the hand holds none of that suit,
      /// which Play uses to detect a void.
      /// </summary>
      private Card HighCard(Suit eSuit)
      {
         Card oCard = null;
         Card oHigh = null;
         //high card logic
         for (int i = 0; i < m_oHand.Count; i++)//brute force algorithm
         {
            oCard = m_oHand.Cards[i];
            if (oCard.Suit == eSuit)
            {
               if (oHigh == null)
               {
                  oHigh = oCard;
               }
               else if ((oHigh != null) && (oCard.Value == 1))
               {
                  oHigh = oCard;
               }
               else if ((oCard.Value > oHigh.Value) && (oHigh.Value != 1))
               {
                  oHigh = oCard;
               }
            }
         }
         return oHigh;
      }
      /// <summary>
      /// Picks the weakest card, treating aces as highest. A non-ace replaces an ace pick, and
      /// among non-aces the smaller value wins, so an ace comes back only if every card is an ace.
      /// Example: hand A, 7, 3 moves the pick from A to 7 to 3.
      /// </summary>
      private Card LowCard()
      {
         Card oCard = null;
         Card oLow = null;
         //low card logic
         for (int i = 0; i < m_oHand.Count; i++)//brute force algorithm
         {
            oCard = m_oHand.Cards[i];
            if (oLow == null)
            {
               oLow = oCard;
            }
            else if ((oCard.Value < oLow.Value) && (oCard.Value != 1) && (oLow.Value != 1))
            {
               oLow = oCard;
            }
            else if ((oLow.Value == 1) && (oCard.Value != 1))
            {
               oLow = oCard;
            }
         }
         return oLow;
      }
      /// <summary>
      /// Same as LowCard but limited to eSuit, returning null if the hand holds none of it.
      /// </summary>
      private Card LowCard(Suit eSuit)
      {
         Card oCard = null;
         Card oLow = null;
         //low card logic
         for (int i = 0; i < m_oHand.Count; i++)//brute force algorithm
         {
            oCard = m_oHand.Cards[i];
            if (oCard.Suit == eSuit)
            {
               if (oLow == null)
               {
                  oLow = oCard;
               }
               else if ((oCard.Value < oLow.Value) && (oCard.Value != 1) && (oLow.Value != 1))
               {
                  oLow = oCard;
               }
               else if ((oLow.Value == 1) && (oCard.Value != 1))
               {
                  oLow = oCard;
               }
            }
         }
         return oLow;
      }

      private void BidThread()
      {
         int iHighCardPoints = 0;
         Card oCard = null;
         Card oBest = null;
         bool bPlayHigh = false;

         m_oHand.ReverseSort();
         m_oBidCard = null;
         
         //Count the hand where jacks are worth one point, queens two, kings three and aces four.
         for (int i = 0; i < m_oHand.Count; i++)
         {
            oCard = m_oHand.Cards[i];
            if (oCard.Value == 1)
            {
               iHighCardPoints += 4;
            }
            else if (oCard.Value == 13)
            {
               iHighCardPoints += 3;
            }
            else if (oCard.Value == 12)
            {
               iHighCardPoints += 2;
            }
            else if (oCard.Value == 11)
            {
               iHighCardPoints += 1;
            }
         }
         // Example: A, A, K, Q, Q scores 4+4+3+2+2 = 15 and chooses high; three aces alone score
         // 12 and stay low.
         if (iHighCardPoints >= 13)//if 13 or more points then played high
         {
            bPlayHigh = true;
         }
         else
         {
            bPlayHigh = false;
         }
         //Bid the lowest ranking suit card in the hand, if playing high bid the lowest ranked black card, if playing low bid the lowest ranked red card.
         for (int i = 0; i < m_oHand.Count; i++)
         {
            // Within the chosen colour the smallest non-ace value wins. An ace pick is always
            // replaced, so an ace is bid only when every card of that colour is an ace. Example:
            // black cards A, 9, 5 give the 5.
            oCard = m_oHand.Cards[i];
            if (oBest == null)//nothing in oBest yet
            {
               if (bPlayHigh && ((oCard.Suit == Suit.Clubs)||(oCard.Suit == Suit.Spades)))//has black card
               {
                  oBest = oCard;
               }
               else if (!bPlayHigh && ((oCard.Suit == Suit.Hearts)||(oCard.Suit == Suit.Diamonds)))//has red card
               {
                  oBest = oCard;
               }
            }
            else//oBest has something
            {
               if (bPlayHigh && ((oCard.Suit == Suit.Clubs) || (oCard.Suit == Suit.Spades)))//has black card
               {
                  if ((oBest.Value == 1) || ((oBest.Value > oCard.Value) && (oCard.Value != 1)))//ace or smaller
                  {
                     oBest = oCard;
                  }
               }
               else if (!bPlayHigh && ((oCard.Suit == Suit.Hearts) || (oCard.Suit == Suit.Diamonds)))//has red card
               {
                  if ((oBest.Value == 1) || ((oBest.Value > oCard.Value) && (oCard.Value != 1)))//ace or smaller
                  {
                     oBest = oCard;
                  }
               }
            }
         }
         // With no card of that colour, bid the lowest card of the other colour.
         if (oBest == null)
         {
            oBest = LowCard();
         }
         // The card is stored last, so IsBidReady turns true only when the choice is complete. The
         // local bPlayHigh shapes only the bid card; m_bPlayHigh is left to BidDecide and
         // PlayerGranded.
         m_oBidCard = oBest;
      }
      #endregion

      #region Private Members
      private Hand m_oHand;
      private Card m_oBidCard;

      private Trick m_oTrick;
      /// <summary>
      /// Stays -1 until SetPlayerNumber is called.
      /// </summary>
      private int m_iPlayerNumber = -1;
      private string m_sName = "Billy";
      private string m_sAvatarFile = "data/images/avatars/BillyAvatar.png";
      /// <summary>
      /// True plays to win tricks, false plays to lose them; it is read by Play on every card.
      /// </summary>
      private bool m_bPlayHigh;

      private Thread m_oBidThread;
      #endregion
   }
}
