/*
 * Wraps an IPlayer for Game, passing every interface call straight to the wrapped player. Three
 * extra members work on that player's Hand for the rules: HasSuit backs Game's follow-suit check,
 * RemoveCard drops a card once Game accepts it, and ToString lists the hand.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace MinnesotaWhist
{
    public class ServerPlayer : IPlayer
    {
        private IPlayer m_oPlayerInterface;

        public ServerPlayer(IPlayer oPlayerInterface)
        {
            m_oPlayerInterface = oPlayerInterface;
        }

        public void StartHand()
        {
            m_oPlayerInterface.StartHand();
        }

        public Card Play()
        {
            return m_oPlayerInterface.Play();
        }

        public void Deal(Card oCard)
        {
            m_oPlayerInterface.Deal(oCard);
        }

        public void InvalidCard(Card oCard)
        {
            m_oPlayerInterface.InvalidCard(oCard);
        }

        public void CardPlayed(Card oCard, int iPlayer)
        {
            m_oPlayerInterface.CardPlayed(oCard, iPlayer);
        }

        public void TrickWon(int iPlayer)
        {
            m_oPlayerInterface.TrickWon(iPlayer);
        }

        public Card ShowBid()
        {
            return m_oPlayerInterface.ShowBid();
        }

        public bool IsBidReady()
        {
            return m_oPlayerInterface.IsBidReady();
        }

        public void BidDecide()
        {
            m_oPlayerInterface.BidDecide();
        }

        public void PlayerGranded(int iPlayer)
        {
            m_oPlayerInterface.PlayerGranded(iPlayer);
        }

        public void HandScore(int iTeam, int iScore)
        {
            m_oPlayerInterface.HandScore(iTeam, iScore);
        }

        public void SetPlayerNumber(int iNumber)
        {
            m_oPlayerInterface.SetPlayerNumber(iNumber);
        }

        public string GetName()
        {
            return m_oPlayerInterface.GetName();
        }

        public void SetName(string sName)
        {
            m_oPlayerInterface.SetName(sName);
        }

        public string GetAvatarFile()
        {
            return m_oPlayerInterface.GetAvatarFile();
        }

        public void GameWon(int iTeam)
        {
            m_oPlayerInterface.GameWon(iTeam);
        }

        public Hand GetHand()
        {
            return m_oPlayerInterface.GetHand();
        }

        public void PlayerBidReady(int iPlayer)
        {
            m_oPlayerInterface.PlayerBidReady(iPlayer);
        }

        public void PlayerBidShown(int iPlayer)
        {
            m_oPlayerInterface.PlayerBidShown(iPlayer);
        }

        /// <summary>
        /// Scans the hand and stops at the first card of the suit; an empty hand gives false.
        /// </summary>
        public bool HasSuit(Suit eSuit)
        {
            bool bHasSuit = false;
            Hand oHand = m_oPlayerInterface.GetHand();
            for (int i = 0; i < oHand.Count; ++i)
            {
                if (oHand.Cards[i].Suit == eSuit)
                {
                    bHasSuit = true;
                    break;
                }
            }

            return bHasSuit;
        }

        /// <summary>
        /// Locks the Hand object, as the player classes do, and removes the card only if it is
        /// still present. With the shown players Play has already removed it, so Contains is false
        /// and nothing changes.
        /// </summary>
        public void RemoveCard(Card oCard)
        {
            Hand oHand = m_oPlayerInterface.GetHand();
            lock (oHand)
            {
                if (oHand.Cards.Contains(oCard))
                {
                    oHand.Cards.Remove(oCard);
                }
            }
        }

        /// <summary>
        /// Writes each card in its "s" format followed by a space, so a non-empty result ends in a
        /// space and an empty hand gives an empty string.
        /// </summary>
        public override string ToString()
        {
            StringBuilder oText = new StringBuilder();
            Card oCard = null;
            Hand oHand = m_oPlayerInterface.GetHand();
            for (int i = 0; i < oHand.Count; ++i)
            {
                oCard = oHand.Cards[i];
                oText.AppendFormat("{0} ", oCard.ToString("s"));
            }

            return oText.ToString();
        }
    }
}
