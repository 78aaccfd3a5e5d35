/*
 * Human seat whose choices arrive through ChooseBidCard and ChoosePlayCard. Game's thread calls
 * Play and then polls every 400 ms until a card arrives. During bidding, IsBidReady simply checks
 * the same field. The state field tells the display which choice is awaited. Most callbacks just
 * refresh the DisplayManager or write a line to the window log. BidDecide and Play both reset the
 * shared choice to null before waiting.
 */
using System;
using System.Collections.Generic;

namespace MinnesotaWhist
{
    public class LocalPlayer : IPlayer
    {
        /// <summary>
        /// ChooseBid or ChoosePlay while a choice is awaited, Start at a new hand, and GameOver
        /// once the game ends.
        /// </summary>
        private PlayerState m_eState;

        /// <summary>
        /// Card last supplied through ChooseBidCard or ChoosePlayCard; null means nothing has been
        /// chosen yet.
        /// </summary>
        private Card m_oChooseCard;

        private Hand m_oHand;

        private DisplayManager m_oDispManager;

        private WhistWindow m_wnd;

        public PlayerState State
        {
            get
            {
               return m_eState;
            }
        }

        private string m_sName = string.Empty;

        private string m_sAvatarFile = @"data/images/avatars/UnknownAvatar.png";

        public LocalPlayer(DisplayManager oDispManager, WhistWindow wnd)
        {
            m_oDispManager = oDispManager;
            m_wnd = wnd;
            m_sName = "You";
            m_oHand = new Hand();
        }

        #region IPlayer Members

        public void StartHand()
        {
            m_eState = PlayerState.Start;
            m_oHand.Clear();
            // Reads the dealer from the shared WhistApp.Game, which Start has already set by the
            // time StartHand runs.
            Log(String.Format("{0} deals", WhistApp.Game.Dealer.GetName()));
        }

        public Card Play()
        {
            // Reset first so the card chosen while bidding is not returned as the play.
            m_oChooseCard = null;
            m_eState = PlayerState.ChoosePlay;
            m_oDispManager.Refresh();
            while (m_oChooseCard == null)
            {
                System.Threading.Thread.Sleep(400);
            }

            // The card leaves the hand before Game validates it; InvalidCard puts it back if it is
            // refused.
            lock (m_oHand)
            {
                m_oHand.Cards.Remove(m_oChooseCard);
            }
            return m_oChooseCard;
        }

        public void Deal(Card oCard)
        {
            m_oDispManager.Refresh();
            lock (m_oHand)
            {
                m_oHand.Cards.Add(oCard);
            }
        }

        public void InvalidCard(Card oCard)
        {
            lock(m_oHand)
            {
                Log(String.Format("{0} is an invalid card to play. " +
                                  "{1} is the starting suit.",
                                  oCard,
                                  WhistApp.Game.CurrentTrick.StartingSuit));
                // Game refused a card that Play already removed, so it is added back and the hand
                // re-sorted descending before Game calls Play again.
                m_oHand.Cards.Add(oCard);
                m_oHand.ReverseSort();
            }
        }

        public void CardPlayed(Card oCard, int iPlayer)
        {
            m_oDispManager.Refresh();
        }

        public void TrickWon(int iPlayer)
        {
            Log(String.Format("{0} won the trick",
                WhistApp.Game.Players[iPlayer].GetName()));
            m_oDispManager.SweepCards(iPlayer);
        }

        /// <summary>
        /// Returns the card chosen while bidding; showing it does not remove it from the hand.
        /// </summary>
        public Card ShowBid()
        {
            m_oDispManager.Refresh();
            return m_oChooseCard;
        }

        public bool IsBidReady()
        {
            return (m_oChooseCard != null);
        }

        public void BidDecide()
        {
            m_oChooseCard = null;
            m_eState = PlayerState.ChooseBid;
            m_oDispManager.Refresh();
        }

        public void PlayerGranded(int iPlayer)
        {
            m_oDispManager.Refresh();
            Log(String.Format("{0} Grands, playing high",
                WhistApp.Game.Players[iPlayer].GetName()));
        }

        public void HandScore(int iTeam, int iScore)
        {
            Log(String.Format("Team {0} won the hand, scoring {1} point(s)",
                               iTeam,
                               iScore));
            m_oDispManager.Refresh();
        }

        /// <summary>
        /// Ignores the seat number.
        /// </summary>
        public void SetPlayerNumber(int iNumber)
        {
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
            m_eState = PlayerState.GameOver;
            Log(String.Format("Team {0} wins!", iTeam));
            // Team 1 gets the winner display and any other team the losing one.
            if (iTeam == 1)
            {
                m_oDispManager.Winner();
            }
            else
            {
                m_oDispManager.YouLose();
            }
        }

        public Hand GetHand()
        {
            return m_oHand;
        }

        public void PlayerBidReady(int iPlayer)
        {
            m_oDispManager.Refresh();
        }

        public void PlayerBidShown(int iPlayer)
        {
            m_oDispManager.Refresh();
        }

        #endregion

        /// <summary>
        /// Writes the same field as ChoosePlayCard, and the bid counts as ready as soon as it is
        /// non-null.
        /// </summary>
        public void ChooseBidCard(Card oCard)
        {
            m_oChooseCard = oCard;
        }

        public void ChoosePlayCard(Card oCard)
        {
            m_oChooseCard = oCard;
        }

        public void Log(string s)
        {
            m_wnd.Log(s);
        }
    }
}
