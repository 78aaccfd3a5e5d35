/*
 * Declares how the game drives one seat: dealing cards, asking for bids and plays, reporting each
 * played card, trick, grand, score and winner, and reading the seat's name, avatar and hand.
 */
using System;

namespace MinnesotaWhist
{
	public interface IPlayer
	{
		void StartHand();
		Card Play();
		void Deal(Card oCard);
		void InvalidCard(Card oCard);
		void CardPlayed(Card oCard, int iPlayer);
		void TrickWon(int iPlayer);
		Card ShowBid();
		bool IsBidReady();
		void BidDecide();
		void PlayerGranded(int iPlayer);
		void HandScore(int iTeam, int iScore);
		void SetPlayerNumber(int iNumber);
		String GetName();
		String GetAvatarFile();
		void SetName(String sName);
		void GameWon(int iTeam);
		Hand GetHand();
		void PlayerBidReady(int iNumber);
		void PlayerBidShown(int iNumber);
	}
}
