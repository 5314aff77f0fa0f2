/*
 * Screen saver settings panel for fingerprint logon. The constructor loads localized strings, with
 * any failure ignored, and adds a hyperlink that saves the current values and then opens the
 * screen saver control panel. Each Loaded event attaches the checkbox and resume-option click
 * handlers, refreshes the "ScreenSaverData" provider and sets the settings panel's enabled state
 * from the checkbox. Each Unloaded event detaches the handlers and writes the timeout and resume
 * option through the shared ScreenSaver instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

using TrueSuite.TBAUtilities;

namespace TrueSuite.FPR
{
	/// <summary>
	/// Interaction logic for ScreenSaverOptionsPanel.xaml
	/// </summary>
	public partial class ScreenSaverOptionsPanel : UserControl
	{
		ScreenSaver m_objScreenSaver;
		/// <summary>
		/// The handlers are kept in fields so that Unloaded removes the same delegate instances
		/// that Loaded added; a new lambda would not match and would not be removed.
		/// </summary>
		RoutedEventHandler m_objFPLStatusClickHandler;
		RoutedEventHandler m_objResumeClickHandler;

		/// <summary>
		/// Default 
		/// </summary>
		public ScreenSaverOptionsPanel( )
		{
			InitializeComponent( );
			try
			{
				ProjectGlobal.LoadStrings(LayoutRoot);

				ChkBoxFPLStatus.Content = Mui.GetString(133); ;
				m_SSPanel_para1.Text = Mui.GetString(444);

				m_SSPanel_Wait.Text = Mui.GetString( 486 );
				Labelminutes.Text = Mui.GetString( 288 );
				Labelresume.Content = Mui.GetString(302);

				m_SSPanel_Note.Text = Mui.GetString(299);
				m_SSPanel_NoteMessage.Text = Mui.GetString(500);
			}
			catch( Exception )
			{
			}
			// This runs outside the try block, so the hyperlink is added even when the string
			// loading above throws.
			Hyperlink objHyperlink = new Hyperlink(new Run(Mui.GetString(353)));//Start Fingerprint Logon and Authentication
			objHyperlink.Click += ScreenSaverControlPanel_Click;
			txtHyperlink.Inlines.Add(objHyperlink);			
			m_objScreenSaver = new ScreenSaver();

			m_objFPLStatusClickHandler = (d, e) => { EnableDisableSettingPanel(); UpdateStatus(); };
			m_objResumeClickHandler = (d, e) => UpdateData();

			Loaded += ( d, e ) => ScreenSaverOptionsPanelLoaded( );
			Unloaded += (d, e) => ScreenSaverOptionsPanelUnloaded();
			
		}

		
		#region Load/Unlod Event Handlers

		void ScreenSaverOptionsPanelLoaded( )
		{
			GC.Collect( );
			try
			{
				// The handlers are added on every Loaded and removed on every Unloaded, so a panel
				// that is shown again does not collect duplicate handlers.
				ChkBoxFPLStatus.Click += m_objFPLStatusClickHandler;
				Labelresume.Click += m_objResumeClickHandler;

				ObjectDataProvider objObjectDataProvider =	(ObjectDataProvider)FindResource( "ScreenSaverData" );

				// Refresh makes the provider query again, so the bound controls show the current
				// settings each time the panel loads.
				objObjectDataProvider.Refresh( );

				EnableDisableSettingPanel();
			}
			catch(Exception)
			{
			}
		}

		void ScreenSaverOptionsPanelUnloaded( )
		{
			try
			{
				ChkBoxFPLStatus.Click -= m_objFPLStatusClickHandler;
				Labelresume.Click -= m_objResumeClickHandler;
				// Leaving the panel saves the timeout and resume option with no separate save
				// step.
				UpdateData();
				GC.Collect( );
			}
			catch(Exception)
			{
			}
		}

		#endregion

		private void EnableDisableSettingPanel()
		{
			// IsChecked is a nullable bool, so an indeterminate (null) state disables the panel
			// just as unchecked does.
			if (ChkBoxFPLStatus.IsChecked == true)
			{
				panelSettings.IsEnabled = true;
			}
			else
			{
				panelSettings.IsEnabled = false;
			}
		}
		private void ScreenSaverControlPanel_Click( object sender, RoutedEventArgs e )
		{
			// The panel's current values are pushed before the control panel is launched.
			UpdateData( );
			m_objScreenSaver.LaunchScreenSaverControlPanel( );
		}

		/// <summary>
		/// 1) Timeout and Resume System Logon option
		/// </summary>
		public void UpdateData()
		{
			// UpdateData and UpdateStatus both read the object behind the same resource. A null
			// Data makes the property access below throw.
			ObjectDataProvider objObjectDataProvider = (ObjectDataProvider)FindResource("ScreenSaverData");
			ScreenSaverData objScreenSaverData = (ScreenSaverData)objObjectDataProvider.Data;

			m_objScreenSaver.UpdateScreenSaverData(objScreenSaverData.Timeout, objScreenSaverData.OnResumeStatus);
		}

		public void UpdateStatus()
		{
			ObjectDataProvider objObjectDataProvider = (ObjectDataProvider)FindResource("ScreenSaverData");
			ScreenSaverData objScreenSaverData = (ScreenSaverData)objObjectDataProvider.Data;

			// Only the on/off status is sent here; the timeout and resume option go through
			// UpdateData.
			m_objScreenSaver.UpdateScreenStatus(objScreenSaverData.SSStatus);
		}
	}
}
