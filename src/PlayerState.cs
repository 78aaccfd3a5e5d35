/*
 * Names the steps a player moves through while choosing bids and plays.
 */
namespace MinnesotaWhist
{
	public enum PlayerState
	{
		Start,
		ChooseBid,
		WaitBids,
		ChoosePlay,
		GameOver
	}
}
