/*
 * Main window that shows the game and runs it on a background thread. The constructor builds the
 * WPF display and display manager and stores a new LocalPlayer in WhistApp. Once the window loads,
 * the game is refilled with the local player added first and three computer opponents drawn at
 * random, and Game.Start runs on a separate thread until the game ends. UpdateStatus redraws
 * scores, trick piles and state text from a Game, and Log passes text to the UI thread. Closing
 * the window or choosing New Game aborts and joins any running game thread first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using System.Threading;


namespace MinnesotaWhist
{
   /// <summary>
   /// Interaction logic for WhistWindow.xaml
   /// </summary>
   public partial class WhistWindow : Window
   {
      #region Public and Internal Members
      public Canvas GameCanvas { get { return canvasPlayArea; } }
      public Card SelectedCard { get { return m_oSelectedCard; } }
      #endregion

      #region Constructor
      public WhistWindow()
      {
         InitializeComponent();
         this.Loaded += new RoutedEventHandler(WhistWindow_Loaded);
         this.Closing += new System.ComponentModel.CancelEventHandler(WhistWindow_Closing);
         // Any size change of the play area redraws the table through the display manager.
         canvasPlayArea.SizeChanged += new SizeChangedEventHandler(WhistWindow_SizeChanged);
         m_oDisplay = new WPFDisplay(this);
         m_oDispManager = new DisplayManager(m_oDisplay);
         // The local player shares this window's display manager and is stored in
         // WhistApp.LocalPlayer before StartNewSinglePlayerGame adds it to the game.
         WhistApp.LocalPlayer = new LocalPlayer(m_oDispManager, this);
      }
      #endregion

      #region Event Handlers

      void WhistWindow_SizeChanged(object sender, SizeChangedEventArgs e)
      {
         m_oDispManager.Refresh();
      }
      void WhistWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
      {
         if (m_oGameThread != null)
         {
            // Join waits until the aborted game thread has ended before the window closes;
            // GameThread catches the ThreadAbortException without a message.
            m_oGameThread.Abort();
            m_oGameThread.Join();
         }
      }
      void WhistWindow_Loaded(object sender, RoutedEventArgs e)
      {
         StartNewSinglePlayerGame();
      }
      #endregion

      #region Public Methods

      public void UpdateStatus(Game oGame)
      {

         scoreTeam1.Content = oGame.Team1Score;
         scoreTeam2.Content = oGame.Team2Score;
         tricksTeam1.Content = oGame.Team1Tricks;
         tricksTeam2.Content = oGame.Team2Tricks;

         //add a glow or something for showing who's winning
         labelUs.BitmapEffect = (oGame.Team1Score > oGame.Team2Score) ? new OuterGlowBitmapEffect() : null;
         // A glow marks only a team strictly ahead, so a tie shows none.
         labelThem.BitmapEffect = (oGame.Team2Score > oGame.Team1Score) ? new OuterGlowBitmapEffect() : null;
         
         //reset everything to invisible on the status panel
         polyHighIndicatorLeft.Visibility = Visibility.Hidden;
         polyHighIndicatorRight.Visibility = Visibility.Hidden;
         polyLowIndicatorLeft.Visibility = Visibility.Hidden;
         polyLowIndicatorRight.Visibility = Visibility.Hidden;
         //draw the tricks
         ImageBrush oBrush = new ImageBrush(CardImageCollection.GetCardBackBitmapImage());
         // Trick cards stack downward 15 units apart from 5,5, and from the seventh trick on
         // (index above 5) each one glows. Example: 8 tricks put cards at tops 5 to 110, with the
         // last two glowing.
         int iTop = 5;
         int iLeft = 5;
         canvasTeam1.Children.Clear();
         for (int i = 0; i < oGame.Team1Tricks; i++)
         {
            Rectangle oRect = new Rectangle();
            oRect.Width = 36;
            oRect.Height = 48;
            oRect.Fill = oBrush;
            oRect.Stretch = Stretch.Fill;
            oRect.Margin = new Thickness(iLeft, iTop, 0, 0);
            iTop += 15;
            if(i>5)
            {
               oRect.BitmapEffect = new OuterGlowBitmapEffect();
            }
            canvasTeam1.Children.Add(oRect);
         }
         canvasTeam2.Children.Clear();
         // Only iTop restarts for the second pile; iLeft stays 5.
         iTop = 5;
         for (int i = 0; i < oGame.Team2Tricks; i++)
         {
            Rectangle oRect = new Rectangle();
            oRect.Width = 36;
            oRect.Height = 48;
            oRect.Fill = oBrush;
            oRect.Stretch = Stretch.Fill;
            oRect.Margin = new Thickness(iLeft, iTop, 0, 0);
            iTop += 15;
            if (i > 5)
            {
               oRect.BitmapEffect = new OuterGlowBitmapEffect();
            }
            canvasTeam2.Children.Add(oRect);
         }

         //display the state
         switch(oGame.State)
         {
            case GameState.NotStarted:
               textStatus.Text = "";
               break;
            case GameState.Dealing:
               textStatus.Text = "Dealing...";
               break;
            case GameState.Bidding:
               textStatus.Text ="Choose card to bid high or low";
               break;
            case GameState.PlayingHand:
               // High or low play also lights the matching pair of indicator shapes hidden above.
               if (oGame.High == true)
               {
                  textStatus.Text = "Playing high";
                  polyHighIndicatorLeft.Visibility = Visibility.Visible;
                  polyHighIndicatorRight.Visibility = Visibility.Visible;
               }
               else
               {
                  textStatus.Text = "Playing low";
                  polyLowIndicatorLeft.Visibility = Visibility.Visible;
                  polyLowIndicatorRight.Visibility = Visibility.Visible;
               }
               break;
            case GameState.Scoring:
               textStatus.Text = "Adding up scores";
               break;
            case GameState.GameOver:
               textStatus.Text = "Game over";
               break;
         }
      }
      /// <summary>
      /// BeginInvoke queues SafeLog on the text box's dispatcher, so Log can be called from any
      /// thread and returns without waiting.
      /// </summary>
      public void Log(string s)
      {
         //thread safe logging
         this.richTextBox1.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new LogDelegate(SafeLog), s);
      }
      #endregion
      #region Private Methods
      /// <summary>
      /// Runs on the UI thread, ending each message with a carriage return and scrolling to the
      /// end.
      /// </summary>
      private void SafeLog(string s)
      {
         richTextBox1.AppendText(s);
         richTextBox1.AppendText("\r");
         scrollViewer1.ScrollToEnd();
      }
      private void StartNewSinglePlayerGame()
      {
         //clear everything
         Log("New Game started");
         #region Fill game with players
         // Three of the four computer players are seated. Each pick is removed from the list, so
         // no opponent repeats and one is left out at random.
         List<IPlayer> lPotentialOpponents = new List<IPlayer>();
         Random oRandom = new Random();

         //populate opponents
         lPotentialOpponents.Add(new BillyAI());
         lPotentialOpponents.Add(new LeanneAI());
         lPotentialOpponents.Add(new EdwardAI());
         lPotentialOpponents.Add(new MargaretAI());

         //setup game players
         WhistApp.Game.Clear();
         WhistApp.Game.AddPlayer(WhistApp.LocalPlayer);//local player always first
         for (int i = 1; i < 4; i++)
         {
            int iOpponent = oRandom.Next(lPotentialOpponents.Count);
            WhistApp.Game.AddPlayer(lPotentialOpponents[iOpponent]);
            lPotentialOpponents.RemoveAt(iOpponent);
         }
         #endregion
         // Game.Start blocks until the game ends, so it runs on its own thread and the window
         // stays responsive.
         m_oGameThread = new Thread(GameThread);
         m_oGameThread.Start();
         m_oDispManager.Refresh();
      }
      private void GameThread()
      {
         try
         {
            WhistApp.Game.Start();//this blocks game thread until game over
         }
         catch (ThreadAbortException)
         {
         }
         catch (Exception e)
         {
            // Any other exception is shown in a message box and ends the game thread.
            MessageBox.Show(e.Message);
         }
      }
      #endregion

      #region Menu Events
      private void OnMenuNewGame(object sender, RoutedEventArgs e)
      {
         if (m_oGameThread != null)
         {
            // The running game is stopped the same way as on closing before a new one is seated.
            m_oGameThread.Abort();
            m_oGameThread.Join();
         }
         StartNewSinglePlayerGame();
      }
      private void OnMenuAbout(object sender, RoutedEventArgs e)
      {
         AboutBox oBox = new AboutBox();
         oBox.ShowDialog();
      }
      private void OnMenuExit(object sender, RoutedEventArgs e)
      {
         Application.Current.Shutdown();
      }
      #endregion
      #region Private Members
      private Thread m_oGameThread;
      private DisplayManager m_oDispManager;
      private WPFDisplay m_oDisplay;
      /// <summary>
      /// Backs SelectedCard; it is read here but not assigned.
      /// </summary>
      Card m_oSelectedCard;//currently selected card
      private delegate void LogDelegate(string s);
      #endregion
   }
}
