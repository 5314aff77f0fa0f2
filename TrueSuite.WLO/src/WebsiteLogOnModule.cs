/*
 * Declares internal enums for close, reminder-interval and update-dialog outcomes, and a delegate
 * that passes a CTransactionData object.
 */
using System.Windows.Controls;
using System.Windows;

using TrueSuite.WDS;
using TrueSuite.EDS;
using TrueSuite.TBAUtilities;
using TrueSuite.SharedResources;

namespace TrueSuite.WLO
{
    #region Public Delegates

    internal enum enumCloseCode { GetStarted, ReminderSet };

    internal enum enumRemindMeDuration { Later, TwoDays, TwoWeeks, DontShow };
    internal enum enumUpdateDialogResult { Cancel, Save };

    internal delegate void TransactionUpdateHandler(CTransactionData data);

    #endregion
}
