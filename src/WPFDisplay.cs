/*
 * Draws the whist table on a WPF window's canvas and turns mouse clicks on the local hand into bid
 * or play choices. Public IDisplayMethod calls can come from any thread, because each one queues a
 * private drawing method on the window's dispatcher and returns at once. A redraw clears the
 * canvas and rebuilds it from the Game: side images, then bids or trick cards per seat, then
 * player names and markers, then the local hand. Seat and hand positions are recomputed from the
 * canvas size on every call, and the same layout drives hit testing in GetCard and the hover lift
 * of cards. Trick card rectangles from the last draw are kept so SweepCards can animate them.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Media.Effects;
using System;
using System.Linq;
using System.Windows.Shapes;

namespace MinnesotaWhist
{
	public class WPFDisplay : IDisplayMethod
	{
		/// <summary>
		/// Signatures for passing a draw or animation call, with its argument, through
		/// Dispatcher.BeginInvoke.
		/// </summary>
		private delegate void GameUpdateDelegate(Game oGame);

		private delegate void AnimationDelegate();

		/// <summary>
		/// Window that owns the canvas being drawn on and the dispatcher that every drawing call is
		/// queued to.
		/// </summary>
		private WhistWindow m_wnd;

		/// <summary>
		/// Rectangles of the trick cards from the last DrawPlay, indexed by seat 0 to 3, which
		/// SafeSweepCards animates. Entries are only overwritten, never cleared.
		/// </summary>
		private Rectangle[] m_cardRects;

		public WPFDisplay(WhistWindow wnd)
		{
			m_wnd = wnd;
			m_cardRects = new Rectangle[4];
		}

		public void DrawGame(Game oGame)
		{
			// Queued rather than run directly, so callers on other threads can ask for a redraw;
			// the drawing happens later on the UI thread.
			GameUpdateDelegate oDoDraw = new GameUpdateDelegate(SafeDrawGame);
			m_wnd.Dispatcher.BeginInvoke(DispatcherPriority.Normal, oDoDraw, oGame);
		}

		public Card GetCard(Hand oHand, System.Drawing.Point p)
		{
			Card oRetval = null;

			System.Drawing.Point oStart = GetLocalHandPosition();
			// The hit box spans the exposed strips of all cards plus the full width of the last
			// card, matching how DrawLocalHand lays the cards out CardOverlap apart.
			System.Drawing.Rectangle oImage = new System.Drawing.Rectangle(oStart, new System.Drawing.Size((oHand.Count - 1) * Constants.CardOverlap + Constants.CardWidth, Constants.CardHeight));

			if (oImage.Contains(p.X, p.Y))
			{
				// Each card shows a CardOverlap-wide strip, so the strip number is the card index:
				// a click 3*CardOverlap+5 pixels right of the start picks index 3. A click on the
				// wider exposed part of the last card gives an index past the end and is clamped
				// to it.
				int iCard = (p.X - oStart.X) / Constants.CardOverlap;
				if (iCard >= oHand.Count)
					iCard = oHand.Count - 1;

				oRetval = oHand.Cards[iCard];
			}
			// Returns null when the point is outside the hand.
			return oRetval;
		}

		public void Refresh()
		{
			// Skipped before the game starts and after it ends, because a redraw would clear the
			// canvas, including any win or lose animation.
			if (WhistApp.Game.State != GameState.NotStarted && WhistApp.Game.State != GameState.GameOver)
				DrawGame(WhistApp.Game);
		}

		public void SweepCards(int iPlayer)
		{
			AnimateUpdateDelegate oDoAnimate = new AnimateUpdateDelegate(SafeSweepCards);
			// Queued to the UI thread like DrawGame; the sweep uses the rectangles from the most
			// recent DrawPlay.
			m_wnd.Dispatcher.BeginInvoke(DispatcherPriority.Normal, oDoAnimate, iPlayer);
		}

		public void Winner()
		{
			// Both result screens are queued to the UI thread and replace everything on the
			// canvas.
			AnimationDelegate oDoAnimate = new AnimationDelegate(DrawWinningAnimation);
			m_wnd.Dispatcher.BeginInvoke(DispatcherPriority.Normal, oDoAnimate);
		}

		public void YouLose()
		{
			AnimationDelegate oDoAnimate = new AnimationDelegate(DrawLosingAnimation);
			m_wnd.Dispatcher.BeginInvoke(DispatcherPriority.Normal, oDoAnimate);
		}

		/// <summary>
		/// Clears the canvas and sends 25 red ovals from near the centre to random points on the
		/// canvas edges, looping forever, with the text roughly centred on top.
		/// </summary>
		public void DrawWinningAnimation()
		{
			TextBlock oText = new TextBlock();
			double x = m_wnd.GameCanvas.ActualWidth / 2;
			double y = m_wnd.GameCanvas.ActualHeight / 2;
			
			oText.Text = "You WIN!";
			oText.FontSize = 50;

			Random oRand = new Random();

			m_wnd.GameCanvas.Children.Clear();

			for (int i = 0; i < 25; i++)
			{
				Ellipse oEllipse = new Ellipse();
				// start
				
				Thickness start = new Thickness(x + oRand.Next(20) - 10, y + oRand.Next(20) - 10, 0, 0);

				// Direction 0 ends on the top edge, 1 on the bottom, 2 on the left and 3 on the
				// right. The edge position runs along the width for 0 and 1 and along the height
				// for 2 and 3.
				int iDir = oRand.Next(4);
				int iEdgePosition = (iDir < 2) ? oRand.Next((int)m_wnd.GameCanvas.ActualWidth) : oRand.Next((int)m_wnd.GameCanvas.ActualHeight);

				// The cast truncates before the multiply, so durations are whole seconds from 5 to
				// 19: NextDouble 0.5 gives 12.5, then 12, then 12000 ms.
				int iDuration = (int)(5 + oRand.NextDouble() * 15) * 1000;

				Thickness end;
				switch (iDir)
				{
					case 0:
						end = new Thickness(iEdgePosition, 0, 0, 0);
						break;
					case 1:
						end = new Thickness(iEdgePosition, m_wnd.GameCanvas.ActualHeight, 0, 0);
						break;
					case 2:
						end = new Thickness(0, iEdgePosition, 0, 0);
						break;
					case 3:
						end = new Thickness(m_wnd.GameCanvas.ActualWidth, iEdgePosition, 0, 0);
						break;
					default:
						end = new Thickness(0, 0, 0, 0);
						break;
				}
				// Animates Margin, which is how every element on this canvas is positioned;
				// RepeatBehavior.Forever restarts each oval from its start point when it reaches
				// the edge.
				ThicknessAnimation oAnim = new ThicknessAnimation(start, end, new Duration(new System.TimeSpan(0, 0, 0, 0, iDuration)));
				oAnim.SetValue(Timeline.RepeatBehaviorProperty, RepeatBehavior.Forever);
				oEllipse.Fill = Brushes.Red;
				oEllipse.Stroke = Brushes.Black;
				oEllipse.StrokeThickness = 0.75;
				oEllipse.Width = 50;
				oEllipse.Height = 75;
				oEllipse.Margin = start;
				oEllipse.BeginAnimation(FrameworkElement.MarginProperty, oAnim);
				oEllipse.SetValue(Timeline.RepeatBehaviorProperty, RepeatBehavior.Forever);

				m_wnd.GameCanvas.Children.Add(oEllipse);

			}
			// Centres the text by assuming a block about 200 by 50 pixels; it is added last so it
			// draws above the ovals.
			oText.Margin = new Thickness((m_wnd.GameCanvas.ActualWidth - 200) / 2, (m_wnd.GameCanvas.ActualHeight - 50) / 2, 0, 0);
			m_wnd.GameCanvas.Children.Add(oText);
		}

		/// <summary>
		/// Works like the win screen, but black ovals fall from random points in the top third of
		/// the canvas to random points on the bottom edge, taking 10 to 24 whole seconds each,
		/// under red text.
		/// </summary>
		public void DrawLosingAnimation()
		{
			TextBlock oText = new TextBlock();
			double x = m_wnd.GameCanvas.ActualWidth / 2;
			double y = m_wnd.GameCanvas.ActualHeight / 2;

			oText.Text = "You lose!";
			oText.FontSize = 50;

			Random oRand = new Random();

			m_wnd.GameCanvas.Children.Clear();

			for (int i = 0; i < 25; i++)
			{
				Ellipse oEllipse = new Ellipse();
				int iStartX = oRand.Next((int)m_wnd.GameCanvas.ActualWidth);
				int iStartY = oRand.Next((int)(m_wnd.GameCanvas.ActualHeight / 3));
				int iX = oRand.Next((int)m_wnd.GameCanvas.ActualWidth);

				Thickness start = new Thickness(iStartX, iStartY, 0, 0);
				Thickness end = new Thickness(iX, m_wnd.GameCanvas.ActualHeight, 0, 0);

				int iDuration = (int)(10 + oRand.NextDouble() * 15) * 1000;

				ThicknessAnimation oAnim = new ThicknessAnimation(start, end, new Duration(new System.TimeSpan(0, 0, 0, 0, iDuration)));
				oAnim.SetValue(Timeline.RepeatBehaviorProperty, RepeatBehavior.Forever);
				oEllipse.Fill = Brushes.Black;
				oEllipse.Stroke = Brushes.Red;
				oEllipse.StrokeThickness = 0.75;
				oEllipse.Width = 50;
				oEllipse.Height = 75;
				oEllipse.Margin = start;
				oEllipse.BeginAnimation(FrameworkElement.MarginProperty, oAnim);
				oEllipse.SetValue(Timeline.RepeatBehaviorProperty, RepeatBehavior.Forever);

				m_wnd.GameCanvas.Children.Add(oEllipse);

			}
			oText.Margin = new Thickness((m_wnd.GameCanvas.ActualWidth - 200) / 2, (m_wnd.GameCanvas.ActualHeight - 50) / 2, 0, 0);
			oText.Foreground = Brushes.Red;
			m_wnd.GameCanvas.Children.Add(oText);
		}

		delegate void AnimateUpdateDelegate(int iPlayer);

		/// <summary>
		/// Slides all four trick cards in 150 ms from where they lie to the winning seat's spot. It
		/// relies on DrawPlay having stored a rectangle for each seat, and it must run before the
		/// next redraw, because UpdateTable clears the canvas and the rectangles then leave it.
		/// </summary>
		private void SafeSweepCards(int iPlayer)
		{
			// animate cards sweeping off the table to the winning player location
			System.Drawing.Point oPoint = GetSeatPosition(iPlayer);
			
			for (int i = 0; i < 4; i++)
			{
				Rectangle r = m_cardRects[i];
				ThicknessAnimation oAnim = new ThicknessAnimation();
				oAnim.From = new Thickness(r.Margin.Left, r.Margin.Top, 0, 0);
				oAnim.To = new Thickness(oPoint.X, oPoint.Y, 0, 0);
				oAnim.Duration = new System.Windows.Duration(new System.TimeSpan(0, 0, 0, 0, 150));

				// The winner's own card is raised to ZIndex 1 so it ends on top of the pile.
				if (iPlayer == i)
				{
					r.SetValue(Panel.ZIndexProperty, 1);
				}
				
				r.BeginAnimation(FrameworkElement.MarginProperty, oAnim);
			}
		}

		private void SafeDrawGame(Game oGame)
		{
			// Updates the status first, then the canvas; both run on the UI thread because
			// DrawGame queues this method.
			UpdateStatus(oGame);
			UpdateTable(oGame);
		}

		private void UpdateStatus(Game oGame)
		{
			m_wnd.UpdateStatus(oGame);
		}

		private void UpdateTable(Game oGame)
		{
			// Everything is rebuilt from scratch each time. Children added later draw on top, so
			// the local hand, added last, covers anything beneath it.
			m_wnd.GameCanvas.Children.Clear();

			DrawWindowDressing();

			switch (oGame.State)
			{
				case GameState.Bidding:
					DrawBids(oGame);
					break;
				case GameState.PlayingHand:
					DrawPlay(oGame);
					break;
				// Scoring reuses the play view so the last trick stays visible while scores are
				// shown.
				case GameState.Scoring:
					DrawPlay(oGame);
					break;
			}
			// States with no case above, such as Dealing, show only the side images, seat status
			// and hand. After the game ends, names, markers and the hand are left out.
			if (oGame.State != GameState.GameOver)
			{
				DrawPlayerStatus(oGame);
				DrawLocalHand(WhistApp.LocalPlayer);
			}
		}

		/// <summary>
		/// Places the two vertical title images at the left and right edges, each centred
		/// vertically in the area above the hand row (canvas height minus CardHeight). Their sizes
		/// are fixed at 16 wide and 261 or 113 tall.
		/// </summary>
		private void DrawWindowDressing()
		{
			BitmapImage imgMinnesota = ImageLoader.LoadImage("data/images/minnesota_v.png");
			BitmapImage imgWhist = ImageLoader.LoadImage("data/images/whist_v.png");

			Rectangle oMinnesota = new Rectangle();
			Rectangle oWhist = new Rectangle();

			oMinnesota.Width = 16;
			oMinnesota.Height = 261;
			oMinnesota.Margin = new Thickness(Constants.PlayingAreaBorder, (m_wnd.GameCanvas.ActualHeight - oMinnesota.Height - Constants.CardHeight) / 2, 0, 0);
			oMinnesota.Fill = new ImageBrush(imgMinnesota);

			oWhist.Width = 16;
			oWhist.Height = 113;
			oWhist.Margin = new Thickness(m_wnd.GameCanvas.ActualWidth - oWhist.Width - Constants.PlayingAreaBorder, (m_wnd.GameCanvas.ActualHeight - oWhist.Height - Constants.CardHeight) / 2, 0, 0);
			oWhist.Fill = new ImageBrush(imgWhist);

			m_wnd.GameCanvas.Children.Add(oMinnesota);
			m_wnd.GameCanvas.Children.Add(oWhist);

		}

		/// <summary>
		/// Draws a red card-sized outline with a small image centred in it to mark a seat with no
		/// card. A glow is added when bSelected is true, which callers pass for the seat whose turn
		/// it is.
		/// </summary>
		private void DrawEmptyCardSpot(int x, int y, bool bSelected)
		{
			Rectangle oOutline = new Rectangle();
			Rectangle oSmallSuit = new Rectangle();

			BitmapImage imgStroke = ImageLoader.LoadImage("data/images/minnesota_stroke.png");

			oOutline.Width = Constants.CardWidth;
			oOutline.Height = Constants.CardHeight;
			oOutline.Margin = new Thickness(x, y, 0, 0);
			oOutline.Fill = Brushes.Transparent;
			oOutline.Stroke = Brushes.Red;

			oSmallSuit.Width = imgStroke.Width;
			oSmallSuit.Height = imgStroke.Height;
			// Centres the image: with CardWidth w and image width iw, the left edge is x + (w -
			// iw) / 2, and the top is worked out the same way.
			oSmallSuit.Margin = new Thickness(x + (Constants.CardWidth - imgStroke.Width) / 2, y + (Constants.CardHeight - oSmallSuit.Height) / 2, 0, 0);
			oSmallSuit.Fill = new ImageBrush(imgStroke);

			if (bSelected)
			{
				// draw with glow
				oOutline.BitmapEffect = new OuterGlowBitmapEffect();
				oSmallSuit.BitmapEffect = new OuterGlowBitmapEffect();
			}
			m_wnd.GameCanvas.Children.Add(oOutline);
			m_wnd.GameCanvas.Children.Add(oSmallSuit);

		}

		/// <summary>
		/// Returns the rectangle so DrawPlay can keep it for the sweep animation.
		/// </summary>
		private Rectangle DrawCardImage(int x, int y, BitmapImage img)
		{
			Rectangle oImage = new Rectangle();
			oImage.Width = Constants.CardWidth;
			oImage.Height = Constants.CardHeight;
			oImage.Margin = new Thickness(x, y, 0, 0);
			oImage.Fill = new ImageBrush(img);
			m_wnd.GameCanvas.Children.Add(oImage);
			return oImage;
		}

		/// <summary>
		/// For each seat, no bid yet shows an empty spot, a ready bid with a card shows that card
		/// face up, and a ready bid whose card is null shows a card back.
		/// </summary>
		private void DrawBids(Game oGame)
		{
			for (int i = 0; i < 4; i++)
			{
				System.Drawing.Point p = GetSeatPosition(i);
				if (oGame.BidsReady[i])
				{
					if (oGame.Bids[i] != null)
					{
						BitmapImage img = CardImageCollection.GetCardBitmapImage(oGame.Bids[i]);
						DrawCardImage(p.X, p.Y, img);
					}
					else
					{
						BitmapImage img = CardImageCollection.GetCardBackBitmapImage();
						DrawCardImage(p.X, p.Y, img);
					}
				}
				else
				{
					DrawEmptyCardSpot(p.X, p.Y, false);
				}
			}
		}

		/// <summary>
		/// Draws nothing when there is no current trick. Trick card i belongs to Players[i] and is
		/// drawn at seat i.
		/// </summary>
		private void DrawPlay(Game oGame)
		{
			Trick oTrick = oGame.CurrentTrick;

			// draw cards from trick
			if (oTrick != null)
			{
				for (int i = 0; i < 4; i++)
				{
					Card oCard = oTrick.Cards[i];
					System.Drawing.Point p = GetSeatPosition(i);

					if (oCard != null)
					{
						BitmapImage img = CardImageCollection.GetCardBitmapImage(oCard);
						// The spot is drawn under the card, so its glow for the player whose turn
						// it is shows around the card's edges.
						DrawEmptyCardSpot(p.X, p.Y, oGame.PlayerTurn == oGame.Players[i]);
						m_cardRects[i] = DrawCardImage(p.X, p.Y, img);
					}
					else
					{
						DrawEmptyCardSpot(p.X, p.Y, oGame.PlayerTurn == oGame.Players[i]);
					}
				}
			}
		}

		/// <summary>
		/// For each seat, draws the name under the card spot and the avatar to its left, plus the
		/// turn arrow, the grand marker and the dealer icon where they apply. Players are matched
		/// by reference against PlayerTurn, GrandPlayer and Dealer.
		/// </summary>
		private void DrawPlayerStatus(Game oGame)
		{
			for (int i = 0; i < 4; i++)
			{
				System.Drawing.Point oSeatPoint = GetSeatPosition(i);
				Label oName = new Label();
				oName.Content = oGame.Players[i].GetName();
				oName.Margin = new Thickness(oSeatPoint.X, oSeatPoint.Y + Constants.CardHeight, 0, 0);
				m_wnd.GameCanvas.Children.Add(oName);

				BitmapImage imgAvatar = ImageLoader.LoadImage(oGame.Players[i].GetAvatarFile());

				Rectangle oAvatarRect = new Rectangle();
				oAvatarRect.Fill = new ImageBrush(imgAvatar);
				oAvatarRect.Width = 24;
				// Scales the height to keep the avatar's aspect ratio, so a 48 by 64 image becomes
				// 24 by 32. The avatar sits 3 pixels left of the card spot, with its bottom level
				// with the spot's bottom.
				oAvatarRect.Height = oAvatarRect.Width * imgAvatar.Height / imgAvatar.Width;
				oAvatarRect.Margin = new Thickness(oSeatPoint.X - oAvatarRect.Width - 3, oSeatPoint.Y + Constants.CardHeight - oAvatarRect.Height, 0, 0);
				oAvatarRect.Stretch = Stretch.Fill;
				m_wnd.GameCanvas.Children.Add(oAvatarRect);

				if (oGame.PlayerTurn == oGame.Players[i])
				{
					// draw pointer to the middle
					double x = m_wnd.GameCanvas.ActualWidth / 2;
					// This is the table centre, measured within the area above the hand row; the
					// arrow is offset 20 pixels from it toward the seat.
					double y = (m_wnd.GameCanvas.ActualHeight - Constants.CardHeight - 40) / 2;

					Polygon oArrow = new Polygon();
					oArrow.BitmapEffect = new OuterGlowBitmapEffect();
					oArrow.Fill = Brushes.Gold;

					// Each shape's tip points toward its seat: down for 0, left for 1, up for 2
					// and right for 3, matching GetSeatPosition.
					switch (i)
					{
						case 0:
							oArrow.Margin = new Thickness(x, y + 20, 0, 0);
							oArrow.Points.Add(new Point(-4, 0));
							oArrow.Points.Add(new Point(4, 0));
							oArrow.Points.Add(new Point(4, 8));
							oArrow.Points.Add(new Point(8, 8));
							oArrow.Points.Add(new Point(0, 16));
							oArrow.Points.Add(new Point(-8, 8));
							oArrow.Points.Add(new Point(-4, 8));
							break;
						case 1:
							oArrow.Margin = new Thickness(x - 20, y, 0, 0);
							oArrow.Points.Add(new Point(0, -4));
							oArrow.Points.Add(new Point(0, 4));
							oArrow.Points.Add(new Point(-8, 4));
							oArrow.Points.Add(new Point(-8, 8));
							oArrow.Points.Add(new Point(-16, 0));
							oArrow.Points.Add(new Point(-8, -8));
							oArrow.Points.Add(new Point(-8, -4));
							break;
						case 2:
							oArrow.Margin = new Thickness(x, y - 20, 0, 0);
							oArrow.Points.Add(new Point(-4, 0));
							oArrow.Points.Add(new Point(4, 0));
							oArrow.Points.Add(new Point(4, -8));
							oArrow.Points.Add(new Point(8, -8));
							oArrow.Points.Add(new Point(0, -16));
							oArrow.Points.Add(new Point(-8, -8));
							oArrow.Points.Add(new Point(-4, -8));
							break;
						case 3:
							oArrow.Margin = new Thickness(x + 20, y, 0, 0);
							oArrow.Points.Add(new Point(0, -4));
							oArrow.Points.Add(new Point(0, 4));
							oArrow.Points.Add(new Point(8, 4));
							oArrow.Points.Add(new Point(8, 8));
							oArrow.Points.Add(new Point(16, 0));
							oArrow.Points.Add(new Point(8, -8));
							oArrow.Points.Add(new Point(8, -4));
							break;
					}

					m_wnd.GameCanvas.Children.Add(oArrow);
				}
				if (oGame.GrandPlayer == oGame.Players[i])
				{
					// draw grand pointer
					Polygon oGrand = new Polygon();
					oGrand.Points.Add(new Point(7, 0));
					oGrand.Points.Add(new Point(14, 10));
					oGrand.Points.Add(new Point(10, 10));
					oGrand.Points.Add(new Point(10, 14));
					oGrand.Points.Add(new Point(4, 14));
					oGrand.Points.Add(new Point(4, 10));
					oGrand.Points.Add(new Point(0, 10));
					oGrand.Margin = new Thickness(oSeatPoint.X - 16, oSeatPoint.Y, 0, 0);
					oGrand.Fill = Brushes.Black;
					m_wnd.GameCanvas.Children.Add(oGrand);
				}

				if (oGame.Dealer == oGame.Players[i])
				{
					// draw dealer button
					Rectangle oDealer = new Rectangle();
					BitmapImage imgDealer = ImageLoader.LoadImage("data/images/dealer_icon.png");
					oDealer.Width = imgDealer.Width;
					oDealer.Height = imgDealer.Height;
					// The dealer icon sits 2 pixels right of the seat's card spot, level with its
					// top.
					oDealer.Margin = new Thickness(oSeatPoint.X + Constants.CardWidth + 2, oSeatPoint.Y, 0, 0);
					oDealer.Fill = new ImageBrush(imgDealer);
					m_wnd.GameCanvas.Children.Add(oDealer);
				}
			}
		}


		/// <summary>
		/// Lays out only the local player's cards, face up and CardOverlap apart starting from
		/// GetLocalHandPosition, so each later card covers part of the one before. GetCard relies
		/// on this layout.
		/// </summary>
		private void DrawLocalHand(LocalPlayer oPlayer)
		{
			Hand oHand = oPlayer.GetHand();

			System.Drawing.Point oStart = GetLocalHandPosition();
			int x = oStart.X;

			// draw cards
			lock (oHand)
			{
				foreach (Card oCard in oHand.Cards)
				{
					BitmapImage img = CardImageCollection.GetCardBitmapImage(oCard);
					Rectangle oImage = new Rectangle();
					oImage.Width = Constants.CardWidth;
					oImage.Height = Constants.CardHeight;
					// Each image carries its Card in Tag and has its own mouse handlers, so clicks
					// and hover work card by card.
					oImage.MouseLeftButtonDown += new MouseButtonEventHandler(OnCardSelected);
					oImage.MouseEnter += new MouseEventHandler(OnCardEnter);
					oImage.MouseLeave += new MouseEventHandler(OnCardLeave);
					oImage.MouseMove += new MouseEventHandler(OnCardMouseMove);
					oImage.Fill = new ImageBrush(img);
					oImage.Tag = oCard;
					oImage.Margin = new Thickness(x, oStart.Y, 0, 0);
					m_wnd.GameCanvas.Children.Add(oImage);
					x += Constants.CardOverlap;
				}
			}
		}

		/// <summary>
		/// Repeats the enter test as the pointer moves, so a card lifts as soon as the pointer
		/// rises out of its bottom 20 pixels.
		/// </summary>
		private void OnCardMouseMove(object sender, MouseEventArgs e)
		{
			OnCardEnter(sender, e);
		}

		private void OnCardLeave(object sender, MouseEventArgs e)
		{
			Rectangle oRect = (Rectangle)sender;
			// Drops the card back to the hand row while keeping its horizontal place.
			oRect.Margin = new Thickness(oRect.Margin.Left, GetLocalHandPosition().Y, 0, 0);
		}

		private void OnCardEnter(object sender, MouseEventArgs e)
		{
			// move card up
			Rectangle oRect = (Rectangle)sender;

			// Lifting is skipped while the pointer is in the card's bottom 20 pixels. A pointer 10
			// pixels above the bottom would end up 10 pixels below the lifted card, raising
			// MouseLeave, which drops the card and starts the loop again.
			if (e.GetPosition(oRect).Y < oRect.Height - 20)
				oRect.Margin = new Thickness(oRect.Margin.Left, GetLocalHandPosition().Y - 20, 0, 0);
		}

		private void OnCardSelected(object sender, MouseButtonEventArgs e)
		{
			// Clicks act only while the local player is choosing a bid or a play; in any other
			// state they are ignored.
			Card oCard = (Card)((Rectangle)sender).Tag;

			if (WhistApp.LocalPlayer.State == PlayerState.ChooseBid)
			{
				// send bid to player
				WhistApp.LocalPlayer.ChooseBidCard(oCard);
			}
			else if(WhistApp.LocalPlayer.State == PlayerState.ChoosePlay)
			{
				// send play to player
				WhistApp.LocalPlayer.ChoosePlayCard(oCard);
			}
		}

		/// <summary>
		/// Lays out a box three cards wide and three cards tall with four insets, centred across
		/// the canvas and vertically in the area above the hand row. Seat 0 is bottom middle, 1 is
		/// left, 2 is top middle and 3 is right; any other seat throws.
		/// </summary>
		private System.Drawing.Point GetSeatPosition(int seat)
		{
			int inset = Constants.PlayingAreaBorder;
			int iWidth = Constants.CardWidth * 3 + 4 * inset;
			int iHeight = Constants.CardHeight * 3 + 4 * inset;

			int x = (int)(m_wnd.GameCanvas.ActualWidth / 2 - iWidth / 2);
			int y = (int)((m_wnd.GameCanvas.ActualHeight - 3 * inset - Constants.CardHeight) / 2 - iHeight / 2);

			int left = x + inset;
			int middle = x + iWidth / 2 - 36;
			int right = x + iWidth - inset - Constants.CardWidth;

			int top = y + inset;
			int middley = y + iHeight / 2 - 48;
			int bottom = y + iHeight - inset - Constants.CardHeight;

			System.Drawing.Point p;
			switch (seat)
			{
				case 0:
					p = new System.Drawing.Point(middle, bottom);
					break;
				case 1:
					p = new System.Drawing.Point(left, middley);
					break;
				case 2:
					p = new System.Drawing.Point(middle, top);
					break;
				case 3:
					p = new System.Drawing.Point(right, middley);
					break;
				default:
					throw new Exception("Invalid seat");
			}
			return p;
		}

		/// <summary>
		/// The hand row starts 120 pixels left of the canvas centre whatever the hand size, with
		/// card bottoms one inset above the canvas bottom. Drawing, hit testing and hover all use
		/// this point, so they stay in line.
		/// </summary>
		private System.Drawing.Point GetLocalHandPosition()
		{
			int inset = Constants.PlayingAreaBorder;

			int x = (int)(m_wnd.GameCanvas.ActualWidth / 2 - 120.0);
			int y = (int)((m_wnd.GameCanvas.ActualHeight - inset - Constants.CardHeight));
			return new System.Drawing.Point(x, y);
		}
	}
}
