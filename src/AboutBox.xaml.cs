/*
 * A window whose constructor loads its layout from markup and whose OK handler closes it.
 */
using System.Windows;

namespace MinnesotaWhist
{
   /// <summary>
   /// Interaction logic for AboutBox.xaml
   /// </summary>
   public partial class AboutBox : Window
   {
      #region Constructor
      public AboutBox()
      {
         InitializeComponent();
      }
      #endregion

      #region Event Handlers
      private void OnOK(object sender, RoutedEventArgs e)
      {
         this.Close();
      }
      #endregion
   }
}
