using System;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using Halcyon.Misc;
using log4net;

namespace Halcyon.Threading.Workers
{
    /// <summary>
    /// Calls Run repeatedly on its own thread, between BeforeRun and AfterRun, until Stop cancels
    /// it. Errors are logged and never reach the caller. Each instance owns one thread, which can
    /// be started only once.
    /// </summary>
    public abstract class HalWorker : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        
        // Flags
        protected Boolean active;
        private Boolean disposing;
        private Boolean disposed;

        // The Thread the worker will process on.
        private Thread workerThread;
        
        // The CancellationToken to take control of the thread.
        protected CancellationTokenSource cancel;

        // Empty constructor chain.
        public HalWorker() : this(null, ThreadPriority.Normal) { }
        public HalWorker(String name) : this(name, ThreadPriority.Normal) { }
        public HalWorker(String name, ThreadPriority priority) : this(name, priority, false) { }

        // Core constructor
        public HalWorker(String name, ThreadPriority priority, Boolean isBackground)
        {
            this.active = false;
            this.disposed = false;
            this.disposing = false;
            this.cancel = new CancellationTokenSource();

            this.workerThread = new Thread(new ThreadStart(DoWork));
            // A null or empty name falls back to the derived class's type name.
            this.workerThread.Name = (name == null || name == String.Empty) ? this.GetType().Name : name;
            this.workerThread.Priority = priority;
            // With the default of false this is a foreground thread, which keeps the process alive
            // until Stop ends it.
            this.workerThread.IsBackground = isBackground;
        }

        /// <summary>
        /// Set by Start and cleared only by Stop, so a thread that ended on an exception still
        /// reports true.
        /// </summary>
        public Boolean Active { get { return this.active; } }

        /// <summary>
        /// Implement this method and put all code into it that you want to execute after the main
        /// Run method has finished executing (after cancelation).  
        /// </summary>
        protected virtual void AfterRun() { }

        /// <summary>
        /// Impelement this method and put all code into it that you want to execute
        /// at the "beginning" of the thread.  If the "Run()" method is thought
        /// of as a while loop this method will execute before the loop is entered.
        /// </summary>
        protected virtual void BeforeRun() { }

        /// <summary>
        /// Implement this method and put all code into it that you want to execute
        /// in a "loop" until the worker thread is asked to Stop. This is the core code
        /// that will be executed in the worker thread.
        /// </summary>
        protected abstract void Run();

        private void DoWork()
        {
            try
            {
                // BeforeRun sits outside the inner try, so if it throws, AfterRun is skipped.
                this.BeforeRun();
                
                try
                {
                    // Cancellation is checked only between calls, so Run must return regularly for
                    // Stop to complete.
                    while (!this.cancel.IsCancellationRequested)
                    {
                        this.Run();
                    }
                }
                finally
                {
                    // Runs after cancellation or after an exception from Run; an exception thrown
                    // here replaces the one from Run.
                    this.AfterRun();
                }
            }
            catch (Exception ex)
            {
                HalWorker.log.Error(ex.GetInnerExceptions());
            }
        }

        public virtual void Start()
        {
            try
            {
                // A second Start throws ThreadStateException, which is logged below and leaves
                // Active unchanged.
                this.workerThread.Start();
                
                // Pumps Windows messages while waiting for the thread to leave the unstarted
                // state, so a call from the UI thread does not freeze the window. A thread that
                // has already ended has left it too.
                while ((this.workerThread.ThreadState & ThreadState.Unstarted) != 0)
                {
                    Application.DoEvents();
                }

                this.active = true;
            }
            catch (Exception ex)
            {
                HalWorker.log.Error(ex.GetInnerExceptions());
            }
        }

        public virtual void Stop()
        {
            if (this.workerThread != null && this.workerThread.IsAlive)
            {
                try
                {
                    this.cancel.Cancel();
                    // Blocks until the current Run call and AfterRun finish; calling Stop from the
                    // worker thread itself never returns.
                    this.workerThread.Join();
                    this.active = false;
                }
                catch (Exception ex)
                {
                    HalWorker.log.Error(ex.GetInnerExceptions());
                }
            }
        }

        public void Dispose() { this.Dispose(true); }

        protected virtual void Dispose(Boolean disposing)
        {
            if (this.disposed)
                return;

            if (disposing)
            {
                this.disposing = disposing;

                this.Stop();
                
                // Disposed only after Stop has joined any running thread, so the loop no longer
                // reads the token.
                if (this.cancel != null)
                    this.cancel.Dispose();

                this.disposing = false;
                this.disposed = true;
            }
        }
    }
}
