/*
 * Declares an empty class whose only constructor does nothing.
 */
namespace MinnesotaWhist
{
	public class AIManager
	{
		public AIManager ( )
		{
		}
	}
}
