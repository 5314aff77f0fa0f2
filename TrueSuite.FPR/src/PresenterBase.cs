/*
 * Lets presenters run work on their view's dispatcher thread: each Invoke overload queues the
 * delegate with BeginInvoke at Normal priority and returns at once. The parameterless constructor
 * leaves the view null, so Invoke then throws.
 */
using System.Windows.Threading;

namespace TrueSuite.FPR
{
    public abstract class PresenterBase
    {
        private IView view;

        protected PresenterBase()
        { }

        protected PresenterBase(IView view)
        {
            this.view = view;
        }


        protected void Invoke(NoArgDelegate target)
        {
            view.Dispatcher.BeginInvoke(DispatcherPriority.Normal, target);
        }

        protected void Invoke(OneArgDelegate target, string arg)
        {
            view.Dispatcher.BeginInvoke(DispatcherPriority.Normal, target, arg);
        }

        protected void Invoke(OneIntArgDelegate target, int arg)
        {
            view.Dispatcher.BeginInvoke(DispatcherPriority.Normal, target, arg);
        }
    }
}
