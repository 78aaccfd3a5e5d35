using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using Xunit;

namespace MinnesotaWhist.Tests
{
    /// <summary>
    /// Passes every call on to m_oPlayer and keeps the seats that PlayerBidShown is told of.
    /// </summary>
    public class BidShownRecorder : DispatchProxy
    {
        public IPlayer m_oPlayer;
        public List<int> m_liShown = new List<int>();

        protected override object Invoke(MethodInfo oMethod, object[] aoArgs)
        {
            if (oMethod.Name == nameof(IPlayer.PlayerBidShown))
            {
                m_liShown.Add((int)aoArgs[0]);
            }
            return oMethod.Invoke(m_oPlayer, aoArgs);
        }
    }

    public class GameTests
    {
        private static Game NewGame()
        {
            Game oGame = new Game();
            oGame.AddPlayer(new BillyAI());
            oGame.AddPlayer(new LeanneAI());
            oGame.AddPlayer(new EdwardAI());
            oGame.AddPlayer(new MargaretAI());
            return oGame;
        }

        [Fact]
        public void ComputerPlayersPlayAWholeGame()
        {
            Game oGame = NewGame();
            Thread oThread = new Thread(oGame.Start);
            oThread.IsBackground = true;
            oThread.Start();

            Assert.True(oThread.Join(TimeSpan.FromMinutes(30)), "the game did not finish");
            Assert.Equal(GameState.GameOver, oGame.State);
            Assert.True(Math.Max(oGame.Team1Score, oGame.Team2Score) >= 13);
            Assert.Equal(oGame.Team1Score > oGame.Team2Score ? 1 : 2, oGame.GameWinner);
        }

        /// <summary>
        /// Runs Game's own scoring of one hand on a fresh game and returns both teams' scores.
        /// </summary>
        private static (int, int) ScoreHand(bool bHigh, int iGrandPlayer, int iTeam1Tricks, int iTeam2Tricks)
        {
            Game oGame = NewGame();
            Type oType = typeof(Game);
            BindingFlags eFlags = BindingFlags.NonPublic | BindingFlags.Instance;
            oType.GetField("m_bHigh", eFlags).SetValue(oGame, bHigh);
            oType.GetField("m_iGrandPlayer", eFlags).SetValue(oGame, iGrandPlayer);
            oType.GetField("m_iTeam1Tricks", eFlags).SetValue(oGame, iTeam1Tricks);
            oType.GetField("m_iTeam2Tricks", eFlags).SetValue(oGame, iTeam2Tricks);
            oType.GetField("m_oCurrentTrick", eFlags).SetValue(oGame, new Trick());
            oType.GetMethod("Score", eFlags).Invoke(oGame, null);
            return (oGame.Team1Score, oGame.Team2Score);
        }

        [Fact]
        public void HandScoring()
        {
            // High hand: the side with more tricks scores its tricks over six.
            Assert.Equal((1, 0), ScoreHand(true, 0, 7, 6));
            // The grander's side loses: the points double.
            Assert.Equal((0, 4), ScoreHand(true, 2, 5, 8));
            Assert.Equal((6, 0), ScoreHand(true, 3, 9, 4));
            // Low hand: the side with fewer tricks gets the other side's tricks over six.
            Assert.Equal((0, 7), ScoreHand(false, -1, 13, 0));
            Assert.Equal((1, 0), ScoreHand(false, -1, 6, 7));
        }

        [Fact]
        public void BidsAreShownFromTheSeatAfterTheDealer()
        {
            // Seats 0 and 1 hold 14 honour points and bid black; seats 2 and 3 hold none and bid red.
            Game oGame = NewGame();
            IPlayer oRecorder = DispatchProxy.Create<IPlayer, BidShownRecorder>();
            ((BidShownRecorder)oRecorder).m_oPlayer = new BillyAI();
            oGame.Players[0] = new ServerPlayer(oRecorder);
            Card[] aoStrong = { new Card(Suit.Spades, 1), new Card(Suit.Spades, 13), new Card(Suit.Spades, 12), new Card(Suit.Spades, 11), new Card(Suit.Clubs, 1) };
            Card[] aoWeak = { new Card(Suit.Hearts, 2), new Card(Suit.Hearts, 3) };
            for (int i = 0; i < 4; ++i)
            {
                foreach (Card oCard in i < 2 ? aoStrong : aoWeak)
                {
                    oGame.Players[i].Deal(oCard);
                }
            }
            BindingFlags eFlags = BindingFlags.NonPublic | BindingFlags.Instance;
            typeof(Game).GetField("m_iCurrentDealer", eFlags).SetValue(oGame, 0);
            typeof(Game).GetMethod("Bid", eFlags).Invoke(oGame, null);

            Assert.True(oGame.High);
            Assert.Same(oGame.Players[1], oGame.GrandPlayer);
            // Seat 1 is shown first and grands, so the players are told of seat 1 alone.
            Assert.Equal(new[] { 1 }, ((BidShownRecorder)oRecorder).m_liShown);
        }

        [Fact]
        public void SeatingErrors()
        {
            Game oGame = new Game();
            Assert.Throws<Exception>(() => oGame.Start());

            oGame.AddPlayer(new LeanneAI());
            oGame.AddPlayer(new BillyAI());
            oGame.AddPlayer(new LeanneAI());
            Assert.Equal("Leanne(2)", oGame.Players[2].GetName());
            Assert.Throws<Exception>(() => oGame.Start());

            oGame.AddPlayer(new EdwardAI());
            Assert.Throws<Exception>(() => oGame.AddPlayer(new MargaretAI()));
        }
    }
}
