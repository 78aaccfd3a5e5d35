/*
 * Declares a display's duties: drawing the game, hit-testing hand cards, sweeping tricks and
 * announcing results.
 */
using System.Drawing;

namespace MinnesotaWhist
{
	public interface IDisplayMethod
	{
		void DrawGame(Game oGame);
		Card GetCard(Hand oHand, Point p);
		void Refresh();
		void SweepCards(int iPlayer);
		void Winner();
		void YouLose();
	}
}
