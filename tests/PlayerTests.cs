using System;
using System.Threading;
using Xunit;

namespace MinnesotaWhist.Tests
{
    public class PlayerTests
    {
        public static TheoryData<Type> Players = new TheoryData<Type>
        {
            typeof(BillyAI), typeof(LeanneAI), typeof(EdwardAI), typeof(MargaretAI)
        };

        /// <summary>
        /// Parses short card codes such as "10H" or "AS".
        /// </summary>
        private static Card C(string sCode)
        {
            string sValue = sCode.Substring(0, sCode.Length - 1);
            int iValue = sValue == "A" ? 1 : sValue == "J" ? 11 : sValue == "Q" ? 12 : sValue == "K" ? 13 : int.Parse(sValue);
            Suit eSuit = Array.Find((Suit[])Enum.GetValues(typeof(Suit)), s => s.ToString()[0] == sCode[sCode.Length - 1]);
            return new Card(eSuit, iValue);
        }

        private static IPlayer Holding(Type oType, params string[] asCards)
        {
            IPlayer oPlayer = (IPlayer)Activator.CreateInstance(oType);
            oPlayer.StartHand();
            foreach (string sCard in asCards)
            {
                oPlayer.Deal(C(sCard));
            }
            return oPlayer;
        }

        private static string Bid(IPlayer oPlayer)
        {
            oPlayer.BidDecide();
            DateTime oLimit = DateTime.Now.AddSeconds(10);
            while (!oPlayer.IsBidReady() && DateTime.Now < oLimit)
            {
                Thread.Sleep(10);
            }
            return oPlayer.ShowBid().ToString("s");
        }

        [Theory]
        [MemberData(nameof(Players))]
        public void Bidding(Type oType)
        {
            // 13 honour points bid the lowest black card; the black ace counts high.
            Assert.Equal("3C", Bid(Holding(oType, "AS", "AH", "KD", "QC", "5S", "3C", "2H")));
            // 12 points bid the lowest red card; the red ace counts high.
            Assert.Equal("4H", Bid(Holding(oType, "AS", "AH", "KD", "JC", "3C", "9D", "4H")));
            // With no card of the colour wanted, the lowest card of the other colour is bid.
            Assert.Equal("4C", Bid(Holding(oType, "9S", "4C", "10C")));
            Assert.Equal("JH", Bid(Holding(oType, "AH", "AD", "KH", "QD", "JH")));
        }

        private static string Play(Type oType, bool bHigh, string[] asTrick, params string[] asHand)
        {
            IPlayer oPlayer = Holding(oType, asHand);
            if (bHigh)
            {
                oPlayer.PlayerGranded(1);
            }
            for (int i = 0; i < asTrick.Length; ++i)
            {
                oPlayer.CardPlayed(C(asTrick[i]), i + 1);
            }
            return oPlayer.Play().ToString("s");
        }

        [Theory]
        [MemberData(nameof(Players))]
        public void Playing(Type oType)
        {
            // Follows the led suit rather than play a higher card of another suit.
            Assert.Equal("2H", Play(oType, true, new[] { "KH" }, "AS", "2H", "3D"));
            // Low hand: the highest card that stays under the trick's high card.
            Assert.Equal("8H", Play(oType, false, new[] { "9H", "4H" }, "2H", "7H", "8H", "JH", "AH"));
            // High hand: takes the trick with the top card of the suit, an ace above a king.
            Assert.Equal("AH", Play(oType, true, new[] { "10H", "QH" }, "3H", "KH", "AH", "AS"));
        }
    }
}
