/*
 * Names the phases a game passes through, from not started to game over.
 */
namespace MinnesotaWhist
{
	public enum GameState
	{
		NotStarted,
		Dealing,
		Bidding,
		PlayingHand,
		Scoring,
		GameOver
	}
}
