/*
 * Runs a four-seat trick game on the calling thread. Start repeats StartHand, Deal, Bid, PlayHand
 * and Score, moving the dealer one seat each hand, until a team reaches 13 points or End sets the
 * quit flag. Each seat is a ServerPlayer wrapped around an IPlayer. Every phase calls the seats
 * directly and broadcasts events such as CardPlayed and TrickWon to all four, with short sleeps
 * between steps. Even seats form team 1 and odd seats team 2. The fields hold the current hand's
 * dealer, turn, grand seat and trick counts, which the read-only properties expose.
 */
using System;

namespace MinnesotaWhist
{
    public class Game
    {
        /// <summary>
        /// Seat array indexed by player number 0 to 3, filled in join order by AddPlayer.
        /// </summary>
        private ServerPlayer[] m_oPlayers;

        private int m_iPlayerCount;

        /// <summary>
        /// Seat whose Play call is in progress; -1 from StartHand until PlayHand sets it.
        /// </summary>
        private int m_iPlayerTurn = -1;

        private int m_iCurrentDealer;

        /// <summary>
        /// Seat that made the first black bid this hand, or -1 when nobody granded.
        /// </summary>
        private int m_iGrandPlayer = -1;

        private int m_iLastWinner = -1;

        /// <summary>
        /// True when the hand is played high after a grand. False means low, where the side taking
        /// more tricks loses the hand.
        /// </summary>
        private bool m_bHigh;

        private int m_iTeam1Score;

        private int m_iTeam2Score;

        private int m_iTeam1Tricks;

        private int m_iTeam2Tricks;

        private bool m_bQuitGame;

        /// <summary>
        /// Per seat, whether the bid-ready broadcast was already sent this hand, so each seat is
        /// announced once.
        /// </summary>
        private bool[] m_abBidReady;

        private GameState m_eState;

        /// <summary>
        /// Team (1 or 2) credited with the hand that took a side to 13 points; 0 until then.
        /// </summary>
        private int m_iWinningTeam;

        private Trick m_oCurrentTrick;

        /// <summary>
        /// Cleared to null at the start of Bid and filled as each bid is revealed.
        /// </summary>
        private Card[] m_oBids;

        public bool High
        {
            get
            {
                return m_bHigh;
            }
        }

        /// <summary>
        /// Maps the stored seat index to its player and returns null for -1. PlayerTurn, LastWinner
        /// and Dealer follow the same pattern.
        /// </summary>
        public IPlayer GrandPlayer
        {
            get
            {
                IPlayer oGrandPlayer = null;
                if (m_iGrandPlayer > -1)
                {
                    oGrandPlayer = m_oPlayers[m_iGrandPlayer];
                }
                return oGrandPlayer;
            }
        }

        public IPlayer PlayerTurn
        {
            get
            {
                IPlayer oPlayerTurn = null;
                if (m_iPlayerTurn > -1)
                {
                    oPlayerTurn = m_oPlayers[m_iPlayerTurn];
                }
                return oPlayerTurn;
            }
        }

        public Trick CurrentTrick
        {
            get
            {
                return m_oCurrentTrick;
            }
        }

        #region Interface Properties

        /// <summary>
        /// Returns the internal seat array itself, not a copy, so element writes by callers replace
        /// the game's seats.
        /// </summary>
        public IPlayer[] Players
        {
            get
            {
                return m_oPlayers;
            }
        }

        public GameState State
        {
            get
            {
                return m_eState;
            }
        }

        public bool[] BidsReady
        {
            get
            {
                return m_abBidReady;
            }
        }

        public Card[] Bids
        {
            get
            {
                return m_oBids;
            }
        }

        /// <summary>
        /// True once either team has 13 or more points; Start's loop stops on it.
        /// </summary>
        public bool GameOver
        {
            get
            {
                if (m_iTeam1Score < 13 && m_iTeam2Score < 13)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public int Team1Score
        {
            get
            {
                return m_iTeam1Score;
            }
        }

        public int Team2Score
        {
            get
            {
                return m_iTeam2Score;
            }
        }

        public int Team1Tricks
        {
            get
            {
                return m_iTeam1Tricks;
            }
        }

        public int Team2Tricks
        {
            get
            {
                return m_iTeam2Tricks;
            }
        }

        public IPlayer LastWinner
        {
            get
            {
                IPlayer oLastWinner = null;
                if (m_iLastWinner > -1)
                {
                    oLastWinner = m_oPlayers[m_iLastWinner];
                }
                return oLastWinner;
            }
        }

        public IPlayer Dealer
        {
            get
            {
                IPlayer oDealer = null;
                if (m_iCurrentDealer > -1)
                {
                    oDealer = m_oPlayers[m_iCurrentDealer];
                }
                return oDealer;
            }
        }

        /// <summary>
        /// Gives 1 or 2 only after the state is GameOver, and 0 before that. When the scores are
        /// equal it reports 2.
        /// </summary>
        public int GameWinner
        {
            get
            {
                if (m_eState == GameState.GameOver)
                {
                    if (m_iTeam1Score > m_iTeam2Score)
                    {
                        return 1;
                    }
                    else
                    {
                        return 2;
                    }
                }
                else
                {
                    return 0;
                }
            }
        }

        #endregion

        public Game()
        {
            Clear();
        }

        /// <summary>
        /// Resets to an empty table with new seat, bid and ready arrays and zero scores. AddPlayer
        /// must then be called four times again before Start.
        /// </summary>
        public void Clear()
        {
            m_oPlayers = new ServerPlayer[4];
            m_iPlayerCount = 0;
            m_eState = GameState.NotStarted;
            m_oBids = new Card[4];
            m_iTeam1Score = 0;
            m_iTeam2Score = 0;
            m_iTeam1Tricks = 0;
            m_iTeam2Tricks = 0;
            m_iCurrentDealer = -1;
            m_abBidReady = new bool[4];
            m_bHigh = false;
            m_bQuitGame = false;
            m_iGrandPlayer = -1;
            m_iLastWinner = -1;
            m_iPlayerTurn = -1;
            m_iWinningTeam = 0;
            m_oCurrentTrick = null;
        }

        /// <summary>
        /// Seats the player at the next free index inside a ServerPlayer. A name equal to an
        /// earlier seat's gets the joining index appended: joining as seat 2 while seat 0 is
        /// "Leanne" gives "Leanne(2)". A fifth call throws.
        /// </summary>
        public void AddPlayer(IPlayer oPlayer)
        {
            if (m_iPlayerCount < 4)
            {
                for (int i = 0; i < m_iPlayerCount; ++i)
                {
                    if (oPlayer.GetName() == m_oPlayers[i].GetName())
                    {
                        oPlayer.SetName(String.Format("{0}({1})",oPlayer.GetName(), m_iPlayerCount));
                    }
                }

                m_oPlayers[m_iPlayerCount] = new ServerPlayer(oPlayer);
                // The post-increment passes the index before counting up, so seats are numbered 0
                // to 3 in join order.
                m_oPlayers[m_iPlayerCount].SetPlayerNumber(m_iPlayerCount++);
            }
            else
            {
                throw new Exception("Too many players!");
            }
        }

        /// <summary>
        /// Blocks the caller until the game ends, and throws unless exactly four players have
        /// joined.
        /// </summary>
        public void Start()
        {
            if (m_iPlayerCount == 4)
            {
                // Seat 0 deals first. After each hand the dealer index advances by one modulo 4,
                // so seat 3 wraps to 0.
                m_iCurrentDealer = 0;

                m_bQuitGame = false;
                m_eState = GameState.NotStarted;
                while (!GameOver && !m_bQuitGame)
                {
                    StartHand();
                    Deal();
                    Bid();
                    PlayHand();
                    Score();
                    m_iCurrentDealer = (m_iCurrentDealer + 1) % 4;
                }

                // GameWon is broadcast only when the game ended on score, not after End.
                if (!m_bQuitGame)
                {
                    for (int i = 0; i < 4; ++i)
                    {
                        m_oPlayers[i].GameWon(m_iWinningTeam);
                    }
                }
                m_eState = GameState.GameOver;
            }
            else
            {
                throw new Exception("Not enough players!");
            }
        }

        /// <summary>
        /// Sets the flag that Start's loop and PlayHand check between hands, tricks and cards. A
        /// player call already running is not interrupted.
        /// </summary>
        public void End()
        {
            m_bQuitGame = true;
            m_eState = GameState.GameOver;
        }

        #region Whist Game Phases

        /// <summary>
        /// Resets the ready flags, grand seat and turn for the new hand, then lets each player
        /// clear its own hand state.
        /// </summary>
        private void StartHand()
        {
            m_abBidReady = new bool[4];
            m_iGrandPlayer = -1;
            m_iPlayerTurn = -1;

            for (int i = 0; i < 4; ++i)
            {
                m_oPlayers[i].StartHand();
            }
        }

        /// <summary>
        /// Deals the shuffled deck one card at a time, starting with the seat after the dealer.
        /// With dealer 2 the cards go to seats 3, 0, 1, 2 and around again until the deck is empty.
        /// Each hand is then sorted descending.
        /// </summary>
        private void Deal()
        {
            var oDeck = new Deck();
            Card oCard = null;
            int iPlayer = m_iCurrentDealer;

            m_eState = GameState.Dealing;

            oDeck.Shuffle();
            while (oDeck.Count > 0)
            {
                oCard = oDeck.Draw();
                // iPlayer is pre-incremented and never wrapped itself; the modulo alone picks the
                // seat.
                m_oPlayers[++iPlayer % 4].Deal(oCard);
            }
            for (int i = 0; i < 4; ++i)
            {
                m_oPlayers[i].GetHand().ReverseSort();
            }
        }

        /// <summary>
        /// Waits until every player has a bid card, then reveals bids in order starting at the
        /// seat after the dealer. The first black card (spades or clubs) grands: the hand is played
        /// high and later bids stay hidden.
        /// </summary>
        private void Bid()
        {
            int iBidder = 0;
            bool bReady = false;

            m_eState = GameState.Bidding;

            for (int i = 0; i < 4; ++i)
            {
                m_oBids[i] = null;
                // Each player starts deciding. The AI players choose on their own thread, so
                // readiness is polled below rather than returned here.
                m_oPlayers[i].BidDecide();
            }

            // Repeats until all four report ready. The m_abBidReady check makes each seat's
            // PlayerBidReady broadcast go out only once.
            while (!bReady)
            {
                bReady = true;
                for (int i = 0; i < 4; ++i)
                {
                    if (!m_oPlayers[i].IsBidReady())
                    {
                        bReady = false;
                    }
                    else if (!m_abBidReady[i])
                    {
                        m_abBidReady[i] = true;
                        for (int j = 0; j < 4; ++j)
                        {
                            m_oPlayers[j].PlayerBidReady(i);
                        }
                        System.Threading.Thread.Sleep(50);
                    }
                }
            }

            m_bHigh = false;
            for (int i = 0; i < 4; ++i)
            {
                // Reveal order begins with the seat after the dealer: the dealer is 3, so the
                // order is 0, 1, 2, 3.
                iBidder = (m_iCurrentDealer + 1 + i) % 4;
                m_oBids[iBidder] = m_oPlayers[iBidder].ShowBid();
                for (int j = 0; j < 4; ++j)
                {
                    m_oPlayers[j].PlayerBidShown(iBidder);
                }
                System.Threading.Thread.Sleep(50);

                if (m_oBids[iBidder].Suit == Suit.Spades ||
                    m_oBids[iBidder].Suit == Suit.Clubs)
                {
                    m_bHigh = true;
                    m_iGrandPlayer = iBidder;

#region Grand         
                    for (int j = 0; j < 4; ++j)
                    {
                        m_oPlayers[j].PlayerGranded(iBidder);
                    }

                    break;
#endregion
                }
            }
            System.Threading.Thread.Sleep(1500);
        }

        /// <summary>
        /// Plays 13 tricks. The first lead is the seat after the grand bidder when high, otherwise
        /// the seat after the dealer. Each later trick is led by the previous winner.
        /// </summary>
        private void PlayHand()
        {
            int iLeadPlayer = 0;
            int iPlayer = 0;
            Card oCard = null;

            if (m_bHigh)
            {
                iLeadPlayer = (m_iGrandPlayer + 1) % 4;
            }
            else
            {
                iLeadPlayer = (m_iCurrentDealer + 1) % 4;
            }

            m_oCurrentTrick = new Trick();

            m_eState = GameState.PlayingHand;

            m_iTeam1Tricks = m_iTeam2Tricks = 0;

            for (int i = 0; i < 13; ++i)
            {
                if(m_bQuitGame)
                {
                    break;
                }
                m_oCurrentTrick.Clear();
                for (int j = 0; j < 4; ++j)
                {
                    if (m_bQuitGame)
                    {
                        break;
                    }
                    iPlayer = (iLeadPlayer + j) % 4;
                    // Published through PlayerTurn while this seat's Play call runs.
                    m_iPlayerTurn = iPlayer;
                    oCard = m_oPlayers[iPlayer].Play();

                    #region Check Play
                    // A follower who plays off the led suit while still holding it is refused. j
                    // is decremented and the loop continues, so the same seat is asked again and
                    // the card never reaches the trick. HasSuit sees the hand after Play returned,
                    // and the shown players remove the card inside Play, so only the remaining
                    // cards count.
                    if (j != 0 &&
                        oCard.Suit != m_oCurrentTrick.StartingSuit &&
                        m_oPlayers[iPlayer].HasSuit(m_oCurrentTrick.StartingSuit))
                    {
                        --j;
                        m_oPlayers[iPlayer].InvalidCard(oCard);
                        continue;
                    }
                    #endregion

                    // The accepted card joins the trick and is broadcast to every seat, the player
                    // included. Only then is it taken out of the hand through
                    // ServerPlayer.RemoveCard.
                    m_oCurrentTrick.Played(oCard, iPlayer);
                    for (int k = 0; k < 4; ++k)
                    {
                        m_oPlayers[k].CardPlayed(oCard, iPlayer);
                    }
                    m_oPlayers[iPlayer].RemoveCard(oCard);
                    System.Threading.Thread.Sleep(50);
                }
                System.Threading.Thread.Sleep(1200);

                m_iLastWinner = m_oCurrentTrick.WinningPlayer();
                #region TrickWon
                for (int k = 0; k < 4; ++k)
                {
                    m_oPlayers[k].TrickWon(m_iLastWinner);
                }
                #endregion
                System.Threading.Thread.Sleep(750);


                #region CountPoints
                // Even seats count for team 1 and odd seats for team 2, so a trick won by seat 3
                // adds to team 2.
                if ((m_iLastWinner % 2) == 0)
                {
                    ++m_iTeam1Tricks;
                }
                else
                {
                    ++m_iTeam2Tricks;
                }
                #endregion

                iLeadPlayer = m_iLastWinner;
            }
        }

        /// <summary>
        /// Scores tricks over six. When high, the side with more tricks wins. When low, the other
        /// side wins and scores that surplus. Example: in a low hand team 1 takes 9 tricks, so team
        /// 2 scores 9 - 6 = 3.
        /// </summary>
        private void Score()
        {
            // Score the hand
            int iWinningTeam = 0;
            int iScore = 0;

            m_eState = GameState.Scoring;
            if (m_iTeam1Tricks > m_iTeam2Tricks)
            {
                if (m_bHigh)
                {
                    iWinningTeam = 1;
                }
                else
                {
                    iWinningTeam = 2;
                }
                iScore = m_iTeam1Tricks;
            }
            else
            {
                if (m_bHigh)
                {
                    iWinningTeam = 2;
                }
                else
                {
                    iWinningTeam = 1;
                }
                iScore = m_iTeam2Tricks;
            }

            iScore -= 6;
            #region CheckGrandDouble
            // When the grand bidder's team (seat mod 2 plus 1) loses a high hand, the score
            // doubles. Grand seat 1 is team 2, so if team 1 takes 8 tricks it scores (8 - 6) * 2 =
            // 4.
            if (m_bHigh && ((m_iGrandPlayer % 2) + 1) != iWinningTeam)
            {
                iScore *= 2;
            }
            #endregion

            #region BroadcastWinner
            for (int i = 0; i < 4; ++i)
            {
                m_oPlayers[i].HandScore(iWinningTeam, iScore);
            }
            #endregion            

            if (iWinningTeam == 1)
            {
                m_iTeam1Score += iScore;
            }
            else
            {
                m_iTeam2Score += iScore;
            }

            m_oCurrentTrick.Clear();

            System.Threading.Thread.Sleep(1200);

            m_iTeam1Tricks = 0;
            m_iTeam2Tricks = 0;

            #region CheckWinner
            // Records the team credited this hand once either side reaches 13, which Start then
            // passes to GameWon.
            if (m_iTeam1Score >= 13 ||
                m_iTeam2Score >= 13)
            {
                m_iWinningTeam = iWinningTeam;
            }
            #endregion
        }
        #endregion
    }
}
