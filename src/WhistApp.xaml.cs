using System;
using System.Windows;

namespace MinnesotaWhist
{
   /// <summary>
   /// Interaction logic for WhistApp.xaml
   /// </summary>
   public partial class WhistApp : Application
   {
      #region Public Properties
      public static LocalPlayer LocalPlayer
      {
         get { return g_oLocalPlayer; }
         set { g_oLocalPlayer = value; }
      }
      public static Game Game
      {
         get { return g_oGame; }
      }
      #endregion
      #region Constructors
      /// <summary>
      /// Card images load before the Game exists; a failure there is shown and leaves Game null, and
      /// Main then opens no window.
      /// </summary>
      static WhistApp()
      {
         try
         {
            CardImageCollection.LoadCards("default");
            g_oGame = new Game();
         }
         catch (Exception e)
         {
            MessageBox.Show(e.Message);
         }
      }
      #endregion

      #region Entry Point
      [STAThread]
      private static void Main()
      {
         try
         {
            WhistApp app = new WhistApp();
            if (g_oGame == null)
            {
               return;
            }
            WhistWindow winContent = new WhistWindow();
            app.Run(winContent);
         }
         catch (Exception e)
         {
            MessageBox.Show(e.Message);
         }
      }
      #endregion

      #region Private Members
      private static LocalPlayer g_oLocalPlayer;
      private static Game g_oGame;
      #endregion
    }
}
