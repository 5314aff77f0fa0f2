using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;

using TrueSuite.TBAUtilities;
using TrueSuite.WDS;
using TrueSuite.WLO;
using TrueSuite.EDS;

namespace TrueSuite.WLO
{
	public partial class CUpdateLogInDetailsDialog : Window
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public CUpdateLogInDetailsDialog()
		{
			// Localisation and theme loading each swallow their own failures, so the dialog still
			// opens unthemed or with default text. An empty theme name falls back to "RenviNia".
			InitializeComponent();

			try
			{
				ProjectGlobal.LoadStrings(LayoutRoot);
				Mui.SetString(bsaveInUpdateDlg, 351);
				Mui.SetString(bCancelInUpdateDlg, 158);
				Mui.SetString(cbxShowPassword, 383);
				lbxProfiles.Columns[0].Title = Mui.GetString(479);
				lbxProfiles.Columns[1].Title = Mui.GetString(305);

			}
			catch (Exception )
			{

			}
			try
			{
				string strUser = "";
				string strDomain = "";

				CLoginUserUtilities objUtil = new CLoginUserUtilities();
				objUtil.GetSessionUser(ref strUser, ref strDomain);

				string strTheme = CEnrollmentDatastore.GetInstance().GetTheme (strUser , strDomain);
				if (strTheme == "")
				{
					strTheme = "RenviNia";
				}
				Uri uri = new Uri(@"/TrueSuite.SharedResources;component/Themes/" +strTheme + @".xaml", UriKind.Relative);
				this.Resources.MergedDictionaries.Add(System.Windows.Application.LoadComponent(uri) as ResourceDictionary);
			}
			catch (Exception )
			{

			}
			Loaded += (sender, EventArgs) => CUpdateLogInDetailsDialogLoaded();
			Unloaded += (sender, EventArgs) => CUpdateLogInDetailsDialogUnloaded();
			Closed += (sender, EventArgs) => CUpdateLogInDetailsDialogClosed();

		}//public CUpdateLogInDetailsDialog()

		private void CUpdateLogInDetailsDialogLoaded()
		{
			this.KeyDown += new KeyEventHandler(window_KeyDown);
		}

		private void CUpdateLogInDetailsDialogUnloaded()
		{
			this.KeyDown -= new KeyEventHandler(window_KeyDown);
		}

		private void CUpdateLogInDetailsDialogClosed()
		{
			try
			{
				// Dropping the merged theme dictionary on close releases the loaded theme
				// resources.
				if (this.Resources.MergedDictionaries.Count > 0)
					this.Resources.MergedDictionaries.Clear();
				GC.Collect();
			}
			catch (Exception )
			{
			}
		}


		/// <summary>
		/// This is an event delegate that is fired when the user clicks the Save 
		/// or Cancel button in this window.
		/// </summary>
		public event ButtonClickDelegate ButtonClickEvent;
		///This delegate will handle button click events
		public delegate void ButtonClickDelegate(int intCode, ArrayList lstProfiles);


		/// <summary>
		/// This method is called when the SAVE button is clicked.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SaveClickHandler(object sender, EventArgs e)
		{
			if (ButtonClickEvent != null)
			{
				
				// The cast relies on GetProfiles returning an ObservableCollection; any other
				// ItemsSource type would throw here.
				ObservableCollection<WDSProfile > lstProfiles = 
				(ObservableCollection<WDSProfile >)this.lbxProfiles.ItemsSource;
				ArrayList lstProfilesArray = new ArrayList();
				foreach (WDSProfile item in lstProfiles)
				{
					lstProfilesArray.Add (item);  
				}

				ButtonClickEvent.Invoke(1, lstProfilesArray);
			}
			Close();

		}//private void SaveClickHandler( object sender,  EventArgs e)	



		/// <summary>
		/// This method is called when the Cancel button is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CancelClickHandler(object sender, EventArgs e)
		{
			if (ButtonClickEvent != null)
			{
				ButtonClickEvent.Invoke(0,null);
			}
			
			Close();
		}//private void CancelClickHandler( object sender, EventArgs e)

		/// <summary>
		/// when checked this method will be receiving the control to show the password
		/// in the Text box
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ShowPassword(object sender, EventArgs e)
		{

			// The provider's instance is changed in place and then refreshed, because
			// ShowHidePassword raises no change notifications of its own.
			ObjectDataProvider visibility = (ObjectDataProvider)this.FindResource("pwdVisibility");
			ShowHidePassword changeVis = (ShowHidePassword)visibility.ObjectInstance;
			changeVis.textBoxVisibility = Visibility.Visible;
			changeVis.passwordVisibility = Visibility.Hidden;
			visibility.Refresh();


		}//private void ShowPassword(object sender, EventArgs e)



		/// <summary>
		/// This function will hide the password from the text box.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HidePassword(object sender, EventArgs e)
		{
			ObjectDataProvider visibility = (ObjectDataProvider)this.FindResource("pwdVisibility");
			ShowHidePassword changeVis = (ShowHidePassword)visibility.ObjectInstance;
			changeVis.textBoxVisibility = Visibility.Hidden;
			changeVis.passwordVisibility = Visibility.Visible;
			visibility.Refresh();

		}//private void HidePasssword(object sender, EventArgs e)


		/// <summary>
		/// Suppresses Alt+Space, which would otherwise open the window's system menu.
		/// </summary>
		private void window_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.SystemKey.ToString().Equals("Space"))
				e.Handled = true;
		}




	}//partial class CUpdateLogInDetailsDialog : Window
}//namespace TrueSuite.WLO
