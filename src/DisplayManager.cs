/*
 * Implements IDisplayMethod by passing each call unchanged to the wrapped display given to the
 * constructor.
 */
namespace MinnesotaWhist
{
	using System.Drawing;

	public class DisplayManager : IDisplayMethod
	{
		/// <summary>
		/// Not null-checked; a null here fails on the first forwarded call.
		/// </summary>
		private IDisplayMethod m_oDisplay;

		public DisplayManager ( IDisplayMethod disp )
		{
			m_oDisplay = disp;
		}

		public void DrawGame ( Game oGame )
		{
			m_oDisplay.DrawGame ( oGame );
		}

		public Card GetCard ( Hand oHand, Point p )
		{
			return m_oDisplay.GetCard ( oHand, p );
		}

		public void Refresh ( )
		{
			m_oDisplay.Refresh ( );
		}

		public void SweepCards ( int iPlayer )
		{
			m_oDisplay.SweepCards ( iPlayer );
		}

		public void Winner ( )
		{
			m_oDisplay.Winner ( );
		}

		public void YouLose ( )
		{
			m_oDisplay.YouLose ( );
		}
	}
}
