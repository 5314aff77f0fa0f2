/*
 * Base for transactions that run their work on a single-threaded-apartment worker thread and
 * report progress to a primary dispatcher. Subclasses override the empty virtual hooks and set the
 * dispatcher fields. They start work through one of the background starters and then call
 * NotifyUpdateToController. That call raises m_TransacrtionUpdated with GetTransactionData() on
 * the dispatcher's thread. InProgress reads a static flag shared by every subclass.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using NLog;
using TrueSuite.WDS;

namespace TrueSuite.WLO
{
    internal abstract class CAbstractWLOTransaction
    {

        protected Thread m_workerThread;
        /// <summary>
        /// Static, so one flag covers all transactions of every subclass at once.
        /// </summary>
        protected static bool m_bTransactionInProgress = false;
        protected Dispatcher m_objPrimaryDispatcher;
        protected Dispatcher m_objSecondryDispatcher;
        Logger m_objLogger;


        public static bool InProgress
        {
            get
            {
                return m_bTransactionInProgress;
            }
        }


        public event TransactionUpdateHandler m_TransacrtionUpdated;



        /// <summary>
        /// The base does nothing and leaves bStatus unchanged, so overrides decide how data and
        /// m_Type are used.
        /// </summary>
        public virtual void StartWLOTransaction(CTransactionData data, ref bool bStatus, int m_Type)
        {

        }

        public virtual void StartTransaction(CTransactionData data)
        {
        }

        public virtual void StopTransaction()
        {
        }


        /// <summary>
        /// The worker thread is created for StartOperation but is not started here. Its apartment
        /// is set to STA now because that must happen before Start.
        /// </summary>
        protected CAbstractWLOTransaction()
        {
            this.m_workerThread = new Thread(StartOperation);
            this.m_workerThread.SetApartmentState(ApartmentState.STA);

            // If the logger can't be obtained it stays null, and every log call below checks for
            // that.
            try
            { m_objLogger = LogManager.GetLogger("TrueSuite.WLO.log"); }
            catch { m_objLogger = null; }
        }


        protected virtual CTransactionData GetTransactionData()
        {
            // The base returns null, so subscribers receive null unless a subclass overrides this.
            return null;
        }


        protected virtual void StartOperation()
        {
        }

        protected virtual void  StartWLOOperation(object m_Type) 
        {
        }

        protected virtual void StopOperation()
        {
        }

        protected virtual void OnGUIEvent(int EventCode)
        {
        }


        protected void NotifyUpdateToController()
        {
            if (m_objLogger != null) m_objLogger.Trace("Entering");
            // m_objPrimaryDispatcher must be set before this is called. From another thread the
            // update is queued with BeginInvoke and this returns at once. GetTransactionData is
            // then read later on the dispatcher thread, not at the time of the call.
            if (m_objPrimaryDispatcher.Thread != Thread.CurrentThread)
            {
                m_objPrimaryDispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadSwitchDelegate(this.OnBGProgressChanged));
            }
            else
            {
                try
                {
                    if (this.m_TransacrtionUpdated != null)
                    {
                        this.m_TransacrtionUpdated(GetTransactionData());
                    }
                }
                catch (Exception ex)
                {
                    // Only the direct path shows handler errors in a message box, because the
                    // queued path through OnBGProgressChanged has no catch.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        protected void OnBGProgressChanged()
        {
            if (m_objLogger != null) m_objLogger.Debug("m_TransacrtionUpdated " + (m_TransacrtionUpdated != null ? "!=" : "==") + " null");
            if (this.m_TransacrtionUpdated != null)
            {
                this.m_TransacrtionUpdated(GetTransactionData());
            }
        }

        protected void StartOperationInBackGround()
        {
            // A .NET thread cannot be restarted, so any state other than Unstarted, Running or
            // WaitSleepJoin (alive but blocked), such as Stopped, gets a fresh STA thread for
            // StartOperation.
            switch (this.m_workerThread.ThreadState)
            {
                case ThreadState.Unstarted:
                    this.m_workerThread.Start();
                    break;

                case ThreadState.WaitSleepJoin:
                case ThreadState.Running:
                    throw new InvalidOperationException("Background worker thread is already running");

                default:

                    //W7-32324
                    //Due to async, somehow thread already in unknown state.
                    //It need to be create a new thread if bad state.
                    this.m_workerThread = new Thread(StartOperation);
                    this.m_workerThread.SetApartmentState(ApartmentState.STA);
                    this.m_workerThread.Start();
                    break;
            }
        }

        protected void StartWLOOperationInBackGround(int m_Type)
        {
            switch (this.m_workerThread.ThreadState)
            {
                case ThreadState.Unstarted:
                    goto default;

                case ThreadState.WaitSleepJoin:
                case ThreadState.Running:
                    throw new InvalidOperationException("Background worker thread is already running");

                default:

                    //W7-32324
                    //Due to async, somehow thread already in unknown state.
                    //It need to be create a new thread if bad state.
                    this.m_workerThread = new Thread(StartWLOOperation);
                    this.m_workerThread.SetApartmentState(ApartmentState.STA);
                    // m_Type is boxed and reaches StartWLOOperation as its object parameter.
                    this.m_workerThread.Start(m_Type);
                    break;
            }
        }



        protected void ShowThreadID(string caption)
        {
            int id = Thread.CurrentThread.ManagedThreadId;
            // Shows the managed thread ID in a Windows Forms message box, which blocks the calling
            // thread until it is dismissed.
            System.Windows.Forms.MessageBox.Show("Thread ID=" + id.ToString(), caption);
        }
    }
}
