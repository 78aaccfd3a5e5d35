/*
 * Tests for the card engine: which seat wins a trick, how cards rank and format, that a shuffled
 * deck yields each card once, that ServerPlayer answers from its wrapped player's hand, and that
 * every card image exists. Each test builds its own objects.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MinnesotaWhist.Tests
{
    public class EngineTests
    {
        [Fact]
        public void TrickWinner()
        {
            Trick oTrick = new Trick();
            oTrick.Played(new Card(Suit.Hearts, 5), 2);
            oTrick.Played(new Card(Suit.Spades, 1), 3);
            oTrick.Played(new Card(Suit.Hearts, 1), 0);
            // With three of four cards played the trick has no winner yet, so asking for one
            // throws.
            Assert.Throws<Exception>(() => oTrick.WinningPlayer());
            oTrick.Played(new Card(Suit.Hearts, 13), 1);
            // Hearts were led, so the spade ace does not count, and the heart ace from seat 0
            // outranks the king.
            Assert.Equal(0, oTrick.WinningPlayer());

            oTrick.Clear();
            oTrick.Played(new Card(Suit.Diamonds, 2), 1);
            oTrick.Played(new Card(Suit.Clubs, 1), 2);
            oTrick.Played(new Card(Suit.Hearts, 13), 3);
            oTrick.Played(new Card(Suit.Spades, 12), 0);
            // Only seat 1 followed the diamond lead, so its two beats the higher cards of other
            // suits.
            Assert.Equal(1, oTrick.WinningPlayer());
        }

        [Fact]
        public void CardOrderAndNames()
        {
            Assert.True(new Card(Suit.Hearts, 1).CompareTo(new Card(Suit.Hearts, 13)) > 0);
            Assert.True(new Card(Suit.Hearts, 2).CompareTo(new Card(Suit.Hearts, 10)) < 0);
            Assert.Equal("10H", new Card(Suit.Hearts, 10).ToString("s"));
            Assert.Equal("hearts-q.png", Card.GetImageFilename(Suit.Hearts, 12));
            Assert.Throws<Exception>(() => new Card(Suit.Hearts, 10).ToString("x"));
        }

        [Fact]
        public void DeckHoldsEachCardOnce()
        {
            Deck oDeck = new Deck();
            oDeck.Shuffle();
            Card[] aoCards = Enumerable.Range(0, 52).Select(i => oDeck.Draw()).ToArray();
            Assert.Equal(52, aoCards.Select(c => c.ToString("s")).Distinct().Count());
            Assert.Throws<Exception>(() => oDeck.Draw());
        }

        [Fact]
        public void ServerPlayerReadsTheHand()
        {
            BillyAI oBilly = new BillyAI();
            Card oCard = new Card(Suit.Clubs, 4);
            oBilly.Deal(oCard);
            oBilly.Deal(new Card(Suit.Hearts, 9));
            ServerPlayer oServer = new ServerPlayer(oBilly);

            Assert.True(oServer.HasSuit(Suit.Hearts));
            Assert.False(oServer.HasSuit(Suit.Spades));

            oBilly.GetHand().Cards.Remove(oCard);
            // The card is already gone from the hand, so a count of 1 shows RemoveCard takes no
            // other card.
            oServer.RemoveCard(oCard);
            Assert.Equal(1, oBilly.GetHand().Count);
        }

        [Fact]
        public void EveryCardImageIsShipped()
        {
            string sDeckPath = Path.Combine(AppContext.BaseDirectory, "data", "cards", "default");
            for (int i = 0; i < 52; ++i)
            {
                // i / 13 picks the suit and i % 13 + 1 the value; for example, i = 25 gives suit 1
                // with value 13.
                string sFile = Card.GetImageFilename((Suit)(i / 13), i % 13 + 1);
                Assert.True(File.Exists(Path.Combine(sDeckPath, sFile)), sFile);
            }
            Assert.True(File.Exists(Path.Combine(sDeckPath, "back.png")));
        }
    }
}
