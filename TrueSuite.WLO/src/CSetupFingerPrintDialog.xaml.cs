/*
 * Shows a dialog where the user enters a friendly name for a website logon profile. Each
 * constructor localises its labels and merges the session user's theme, and each failure there is
 * swallowed, so the dialog still opens. The constructor that takes a profile name and website
 * pre-fills the name box and records the values later used for the duplicate check. Done validates
 * the name against the website's stored profiles, raises m_GUIUpdated with 1 and closes; Cancel
 * just closes. Loaded and Unloaded add and remove a key filter, and Closed clears resources.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using TrueSuite.TBAUtilities;
using TrueSuite.WDS;
using TrueSuite.WLO;
using TrueSuite.EDS;

using NLog;
namespace TrueSuite.WLO
{
	public partial class CSetupFingerPrintDialog : Window
	{
		/// <summary>
		/// Stays null if the constructor throws before it is assigned, so every use is guarded by a
		/// null check.
		/// </summary>
		private NLog.Logger m_objLogger;
		private string m_strProfileName;
		private string m_strWebsite;
		/// <summary>
		/// Set to the same value as the profile name passed to the constructor; IsFriendlyNameExist
		/// uses it to skip the profile that carries this user ID.
		/// </summary>
		private string m_strUserID;

		/// <summary>
		/// Constructor
		/// </summary>
		public CSetupFingerPrintDialog()
		{
			try
			{
				InitializeComponent();
				try
				{
					ProjectGlobal.LoadStrings(LayoutRoot);
					Mui.SetString(TextBlock_1, 293);
					Mui.SetString(txtHeaderText, 188);
					Mui.SetString(bCancelInPrint, 158);
					Mui.SetString(btnEnter, 301);
					Mui.SetString(txtHeaderText, 188);

				}
				catch (Exception excp)
				{

				}
				try
				{
					string strUser = "";
					string strDomain = "";

					CLoginUserUtilities objUtil = new CLoginUserUtilities();
					objUtil.GetSessionUser(ref strUser, ref strDomain);

					string strTheme = CEnrollmentDatastore.GetInstance().GetTheme(strUser, strDomain);
					// An empty theme name falls back to "RenviNia".
					if (strTheme == "")
					{
						strTheme = "RenviNia";
					}
					// The theme name becomes the file name, so "RenviNia" loads
					// /TrueSuite.SharedResources;component/Themes/RenviNia.xaml.
					Uri uri = new Uri(@"/TrueSuite.SharedResources;component/Themes/" + strTheme + @".xaml", UriKind.Relative);
					this.Resources.MergedDictionaries.Add(System.Windows.Application.LoadComponent(uri) as ResourceDictionary);
					
				}
				catch (Exception excp)
				{

				}
				m_objLogger = NLog.LogManager.GetLogger("TrueSuite.WLO.log");
				Loaded += (sender, EventArgs) => OnSetupFingerPrintDialogLoaded();
				Unloaded += (sender, EventArgs) => OnSetupFingerPrintDialogUnloaded();
				Closed += (sender, EventArgs) => OnSetupFingerPrintDialogClosed();
			}
			catch (Exception e)
			{
				m_objLogger = null;
			}

		}//public CSetupFingerPrintDialog()


		/// <summary>
		/// Constructor with the profile name and the website
		/// </summary>
		public CSetupFingerPrintDialog(string strProfileName, string strWebsite)
		{
			try
			{
				InitializeComponent();
				try
				{
					ProjectGlobal.LoadStrings(LayoutRoot);
					Mui.SetString(TextBlock_1, 293);
					Mui.SetString(txtHeaderText, 188);
					Mui.SetString(bCancelInPrint, 158);
					Mui.SetString(btnEnter, 301);
					Mui.SetString(txtHeaderText, 188);

				}
				catch (Exception excp)
				{

				}
				try
				{
					string strUser = "";
					string strDomain = "";

					CLoginUserUtilities objUtil = new CLoginUserUtilities();
					objUtil.GetSessionUser(ref strUser, ref strDomain);

					string strTheme = CEnrollmentDatastore.GetInstance().GetTheme(strUser, strDomain);
					if (strTheme == "")
					{
						strTheme = "RenviNia";
					}
					Uri uri = new Uri(@"/TrueSuite.SharedResources;component/Themes/" + strTheme + @".xaml", UriKind.Relative);
					this.Resources.MergedDictionaries.Add(System.Windows.Application.LoadComponent(uri) as ResourceDictionary);
					
				}
				catch (Exception excp)
				{

				}
			
				// The user ID is taken from the same constructor argument as the profile name.
				txtFriendlyName.Text = strProfileName;
				m_strProfileName = strProfileName;
				m_strUserID = strProfileName;
				m_strWebsite = strWebsite;
				m_objLogger = NLog.LogManager.GetLogger("TrueSuite.WLO.log");


				// Initialize the event handlers
				Loaded += (sender, EventArgs) => OnSetupFingerPrintDialogLoaded();
				Unloaded += (sender, EventArgs) => OnSetupFingerPrintDialogUnloaded();
				Closed += (sender, EventArgs) => OnSetupFingerPrintDialogClosed();
			}
			catch (Exception e)
			{
				m_objLogger = null;
			}

		}//public CSetupFingerPrintDialog()
		/// <summary>
		/// This is an event delegate that is fired when the user clicks the Done/Enter button
		/// </summary>
		public event GUIEventHandler m_GUIUpdated;
		

		public string ProfileName
		{
			get
			{
				return m_strProfileName;
			}
			set
			{
				m_strProfileName = value;
			}
		}
		#region Event handlers
		/// <summary>
		/// The Dialog has loaded
		/// </summary>
		private void OnSetupFingerPrintDialogLoaded(){
			Activate();
			// Selecting the whole pre-filled name means the first keystroke replaces it.
			txtFriendlyName.Focus();
			txtFriendlyName.SelectionStart = 0;
			txtFriendlyName.SelectionLength = txtFriendlyName.Text.Length;
			this.KeyDown += new KeyEventHandler(window_KeyDown);

		}

		private void OnSetupFingerPrintDialogUnloaded()
		{
			// Removal works with a new delegate because delegates compare equal when they have the
			// same target and method.
			this.KeyDown -= new KeyEventHandler(window_KeyDown);

		}

		private void OnSetupFingerPrintDialogClosed()
		{
			try
			{
				TextBlock_1.Resources.Clear();
				txtHeaderText.Resources.Clear();
				bCancelInPrint.Resources.Clear();
				btnEnter.Resources.Clear();
				
				txtHeaderText.Resources.Clear();
				GC.Collect();
				// Dropping the merged theme dictionaries on close releases the loaded theme.
				if (this.Resources.MergedDictionaries.Count > 0)
					this.Resources.MergedDictionaries.Clear();
				GC.Collect();
			}
			catch (Exception e)
			{
			}
		}
		private void window_KeyDown(object sender, KeyEventArgs e)
		{
			// SystemKey carries the real key while Alt is held, so this swallows Alt+Space, the
			// shortcut for the window's system menu.
			if (e.SystemKey.ToString().Equals("Space"))
				e.Handled = true;
		}
		#endregion Event handlers

		/// <summary>
		/// This method is called when the Next button is clicked. This is the method where we 
        /// handle saving the friendlyname
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void DoneClickHandler(object sender, EventArgs args)
		{
			if (m_objLogger != null)
			{
				m_objLogger.Trace("Entering");
			}
			// With no subscriber the button does nothing, and the dialog stays open.
			if (m_GUIUpdated != null)
			{
				if (m_objLogger != null)
				{
					m_objLogger.Trace("m_GUIUpdated != null");
				}

				if(m_objLogger != null )
				{
					m_objLogger.Trace("txtFriendlyName " + txtFriendlyName.Text);
				}
				// An empty name returns silently and leaves the dialog open; a name already used
				// by another user ID shows message 227 and clears the box.
				if(txtFriendlyName.Text.Length != 0 )
				{
					m_strProfileName = txtFriendlyName.Text;
					if (IsFriendlyNameExist(m_strWebsite,m_strProfileName,m_strUserID))
					{
						if (m_objLogger != null)
						{
							m_objLogger.Trace("IsFriendlyNameExist() == true");
						}
							lblError.Text = Mui.GetString(227);
							txtFriendlyName.Clear();
							return ;
					
					}
				}//if(txtFriendlyName.Text.Length != 0 )
				else
				{
					if(m_objLogger != null )
					{
						m_objLogger.Trace("friendlyname.length == 0");
					}
					return ;
				}				

				// Only a non-empty, non-clashing name reaches this point; code 1 reports success
				// to the subscriber before the dialog closes.
				m_GUIUpdated.Invoke(1);

				Close();
				if (m_objLogger != null)
				{
					m_objLogger.Trace("Dialog Close");
				}
			}
			if (m_objLogger != null)
			{
				m_objLogger.Trace("Exiting");
			}

		}//private void DoneClickHandler( object sender,  EventArgs args)	

		/// <summary>
		/// Compares names case-insensitively against the profiles of the Windows account the
		/// process runs under. A profile clashes only if its name matches and its UserID differs:
		/// with Name "Work", UserID "user1", the new name "work" with strUserID "user2" returns
		/// true, but with "user1" it returns false. A non-positive GetProfiles result returns
		/// false.
		/// </summary>
		private bool IsFriendlyNameExist(string strWebsite, string strFriendlyName, string strUserID)
		{
			ArrayList arlProfiles;
			bool bRetValue = false;
			if (CWebsiteLogOnDatastore.GetInstance().GetProfiles(System.Environment.UserName, System.Environment.UserDomainName, strWebsite, out arlProfiles) > 0)
			{
				foreach (WDSProfile profile in arlProfiles)
				{
					if (profile.Name.ToLower() == strFriendlyName.ToLower() && profile.UserID.ToLower() != strUserID.ToLower ())
					{
						bRetValue = true;
						return true;
					}
				}
			}
			else
				return false;
			return bRetValue;
		}//private bool IsFriendlyNameExixt()


		/// <summary>
		/// This method is called when the Back button is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private void CancelClickHandler(object sender, EventArgs args)
		{
			// Closes without raising m_GUIUpdated, so subscribers get no notice of a cancel.
			Close();
		}//private void CancelClickHandler( object sender, EventArgs e)

	}//partial class CSetupFingerPrintDialog : Window
}//namespace TrueSuite.WLO
