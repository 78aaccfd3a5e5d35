/*
 * Computer player with the same bid and play rules as LeanneAI, differing only in name and avatar
 * file. BidDecide starts a thread that stores the bid card once chosen, and Game polls IsBidReady
 * for it. The player builds its own copy of each trick from CardPlayed and clears it on TrickWon.
 * Play picks a card from that copy, the hand and the high flag that PlayerGranded sets. Every card
 * search treats Value 1 as the highest value.
 */
using System;
using System.Collections.Generic;

namespace MinnesotaWhist
{
    public class MargaretAI : IPlayer
    {
        private Hand m_oHand;
        private Card m_oBidCard;
        /// <summary>
        /// Trick copy fed by every seat's CardPlayed call, including this player's own plays.
        /// </summary>
        private Trick m_oTrick;
        /// <summary>
        /// Follows the game's high mode: cleared by StartHand and BidDecide, set when any seat
        /// grands.
        /// </summary>
        private bool m_bPlayHigh;
        private System.Threading.Thread m_oBidThread;
        private int m_iPlayerNumber = -1;
        private string m_sName = "Margaret";
        private string m_sAvatarFile = @"data/images/avatars/MargaretAvatar.png";

        public MargaretAI()
        {
            m_oHand = new Hand();
            m_oTrick = new Trick();
        }

        #region IPlayer Members

        public void StartHand()
        {
            m_oHand.Cards.Clear();
            m_oBidCard = null;
            m_oTrick.Clear();
            m_bPlayHigh = false;
        }

        /// <summary>
        /// Leading, it plays its highest card when high and its lowest when low. Following high, it
        /// beats the trick with its top card of the led suit if it can, otherwise plays its lowest
        /// of that suit, and plays its lowest card overall when void. Following low, it dumps its
        /// highest card when void and otherwise aims to play under the trick's high card.
        /// </summary>
        public Card Play()
        {
            Card oCard = null;
            Card oHighCard = null;
            Card oHandCard = null;

            if (m_oTrick.Count == 0)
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
                    oHighCard = HighCard(m_oTrick.StartingSuit);

                    if (oHighCard == null)
                    {
                        oCard = LowCard();
                    }
                    else
                    {
                        if (oHighCard.CompareTo(m_oTrick.HighCard) > 0)
                        {
                            oCard = oHighCard;
                        }
                        else
                        {
                            oCard = LowCard(m_oTrick.StartingSuit);
                        }
                    }
                }
                else
                {
                    oHighCard = HighCard(m_oTrick.StartingSuit);
                    if (oHighCard == null)
                    {
                        oCard = HighCard();
                    }
                    else if (oHighCard.CompareTo(m_oTrick.HighCard) < 0)
                    {
                        // Its top card of the suit already loses to the trick's high card, which
                        // makes it the highest card that stays under.
                        oCard = oHighCard;
                    }
                    else
                    {
                        oCard = oHighCard;

                        // Looks for a lower card in the led suit. A candidate replaces the pick if
                        // it sits between the pick and the trick's high card, or lies below a pick
                        // that still wins. Example, ranked by CompareTo: trick high 10, suit in
                        // order K, 9, 4. K is the start, 9 takes over since K beats 10, and 4 is
                        // skipped since 9 already loses.
                        for (int i = 0; i < m_oHand.Count; ++i)
                        {
                            oHandCard = m_oHand.Cards[i];
                            if (oHandCard.Suit == m_oTrick.StartingSuit)
                            {
                                if ((oHandCard.CompareTo(oCard) > 0 &&
                                     oHandCard.CompareTo(m_oTrick.HighCard) < 0) ||
                                    (oHandCard.CompareTo(oCard) < 0 &&
                                     oCard.CompareTo(m_oTrick.HighCard) > 0))
                                {
                                    oCard = oHandCard;
                                }
                            }
                        }
                    }
                }
            }

            // Removed before Game validates the play, under the lock shared with Deal and
            // ServerPlayer.RemoveCard.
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

        /// <summary>
        /// Throws rather than picking again, so the exception leaves Game's PlayHand.
        /// </summary>
        public void InvalidCard(Card oCard)
        {
            throw new Exception("Invalid card error!");
        }

        public void CardPlayed(Card oCard, int iPlayer)
        {
            m_oTrick.Played(oCard, iPlayer);
        }

        public void TrickWon(int iPlayer)
        {
            m_oTrick.Clear();
        }

        public Card ShowBid()
        {
            return m_oBidCard;
        }

        /// <summary>
        /// Only launches BidThread; the result shows up later through IsBidReady.
        /// </summary>
        public void BidDecide()
        {
            m_bPlayHigh = false;

            #region BidThread
            m_oBidThread = new System.Threading.Thread(BidThread);
            m_oBidThread.Start();
            #endregion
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

        /// <summary>
        /// Picks the highest card, letting any Value 1 card replace the pick and otherwise taking a
        /// larger Value unless the pick is Value 1. Values 12, 1, 13 give 12, then 1, and 13 cannot
        /// replace it. Returns null for an empty hand.
        /// </summary>
        private Card HighCard()
        {
            Card oCard = null;
            Card oHighCard = null;

            for (int i = 0; i < m_oHand.Count; ++i)
            {
                oCard = m_oHand.Cards[i];
                if (oHighCard == null ||
                    (oHighCard != null &&
                    (oCard.Value == 1 ||
                     (oCard.Value > oHighCard.Value &&
                      oHighCard.Value != 1))))
                {
                    oHighCard = oCard;
                }
            }

            return oHighCard;
        }

        /// <summary>
        /// Same ranking limited to one suit; null when none of that suit is held.
        /// </summary>
        private Card HighCard(Suit eSuit)
        {
            Card oCard = null;
            Card oHighCard = null;

            for (int i = 0; i < m_oHand.Count; ++i)
            {
                oCard = m_oHand.Cards[i];
                if (oCard.Suit == eSuit)
                {
                    if (oHighCard == null ||
                        (oHighCard != null &&
                        (oCard.Value == 1 ||
                         (oCard.Value > oHighCard.Value &&
                          oHighCard.Value != 1))))
                    {
                        oHighCard = oCard;
                    }
                }
            }

            return oHighCard;
        }

        /// <summary>
        /// Picks the lowest card with Value 1 ranked top. Operator precedence makes a card win when
        /// neither is Value 1 and it is smaller, or when the pick is Value 1 and the card is not.
        /// The leading null test keeps the pick from being read while null. Values 1, 7, 3 end on
        /// 3.
        /// </summary>
        private Card LowCard()
        {
            Card oCard = null;
            Card oLowCard = null;

            for (int i = 0; i < m_oHand.Count; ++i)
            {
                oCard = m_oHand.Cards[i];
                if (oLowCard == null ||
                    (oLowCard != null &&
                      (oCard.Value != 1 &&
                      oCard.Value < oLowCard.Value &&
                      oLowCard.Value != 1) ||
                      (oLowCard.Value == 1 &&
                      oCard.Value != 1)))
                {
                    oLowCard = oCard;
                }
            }

            return oLowCard;
        }

        /// <summary>
        /// Same rule restricted to one suit; null if the suit is missing.
        /// </summary>
        private Card LowCard(Suit eSuit)
        {
            Card oCard = null;
            Card oLowCard = null;

            for (int i = 0; i < m_oHand.Count; ++i)
            {
                oCard = m_oHand.Cards[i];
                if (oCard.Suit == eSuit)
                {
                    if (oLowCard == null ||
                        (oLowCard != null &&
                          (oCard.Value != 1 &&
                           oCard.Value < oLowCard.Value &&
                           oLowCard.Value != 1) ||
                          (oLowCard.Value == 1 && oCard.Value != 1)))
                    {
                        oLowCard = oCard;
                    }
                }
            }

            return oLowCard;
        }

        /// <summary>
        /// Adds 4 points for each Value 1 card, 3 for 13, 2 for 12 and 1 for 11. At 13 or more it
        /// bids clubs or spades, otherwise hearts or diamonds. Example: Value 1, 1, 13 and 12 total
        /// 13, so it bids black.
        /// </summary>
        private void BidThread()
        {
            int iPoints = 0;
            Card oCard = null;
            Card oBid = null;
            bool bHigh = false;

            m_oHand.ReverseSort();

            #region CountPoints
            // Held at null until the last line, so IsBidReady stays false while the choice is
            // being made.
            m_oBidCard = null;

            for (int i = 0; i < m_oHand.Count; ++i)
            {
                oCard = m_oHand.Cards[i];
                if (oCard.Value == 1)
                {
                    iPoints += 4;
                }
                else if (oCard.Value == 13)
                {
                    iPoints += 3;
                }
                else if (oCard.Value == 12)
                {
                    iPoints += 2;
                }
                else if (oCard.Value == 11)
                {
                    ++iPoints;
                }
            }

            if (iPoints >= 13)
            {
                bHigh = true;
            }
            else
            {
                bHigh = false;
            }
            #endregion

            for (int i = 0; i < m_oHand.Count; ++i)
            {
                oCard = m_oHand.Cards[i];
                // The first card of the wanted colour becomes the pick, and later cards can only
                // replace it with a lower one.
                if (oBid == null)
                {
                    if ((bHigh &&
                         (oCard.Suit == Suit.Clubs ||
                         oCard.Suit == Suit.Spades)) ||
                        (!bHigh &&
                         (oCard.Suit == Suit.Hearts ||
                         oCard.Suit == Suit.Diamonds)))
                    {
                        oBid = oCard;
                    }
                    continue;
                }
                if ((bHigh &&
                     (oCard.Suit == Suit.Clubs ||
                     oCard.Suit == Suit.Spades)) ||
                    (!bHigh &&
                     (oCard.Suit == Suit.Hearts ||
                     oCard.Suit == Suit.Diamonds)))
                {
                    // Keeps the lowest card of the chosen colour, with an ace ranked high.
                    if (oBid.Value == 1 ||
                        (oBid.Value > oCard.Value &&
                        oCard.Value != 1))
                    {
                        oBid = oCard;
                    }
                }
            }

            // With no card of that colour, bid the lowest card of the other colour.
            if (oBid == null)
            {
                oBid = LowCard();
            }

            m_oBidCard = oBid;
        }
    }
}
