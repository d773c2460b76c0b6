/*
 * Runs a program as a single instance per identifier. Run uses a named semaphore so that starting
 * launches decide one at a time, then reads IsFirstInstance. IsFirstInstance probes a named mutex,
 * scans same-named processes for a named-pipe WCF service that reports the same id, or does both,
 * as ImplementationUsed selects. A first instance creates the mutex and hosts the service,
 * releases the semaphore and calls RunFirstInstance. A later one sends its arguments to the
 * matching service, releases the semaphore and calls RunSecondInstance. Derived classes supply the
 * id, the semaphore name, the force argument, the pipe address and the callbacks.
 */
namespace ReminderSystem.SingleInstance
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Net.Security;
    using System.ServiceModel;
    using System.Threading;
    using Common;
    using Common.Logging;
    using ReminderSystem.WCFHelpers;

    public abstract class SingleInstanceProgramBase
    {
        public abstract string ProgramId { get; set; }

        public SingleInstanceProgramBase()
        {
            // Every construction overwrites Current, so with several objects it refers to the most
            // recent one.
            Current = this;
        }

        /// <summary>
        /// Exists so ProgramId can be handed to SingleInstanceService as a delegate in
        /// StartWcfService.
        /// </summary>
        private string GetProgramId()
        {
            return ProgramId;
        }

        /// <summary>
        /// Milliseconds each wait on the start-up semaphore may last before
        /// CreateSemaphoreAndLockExecution releases it and waits again.
        /// </summary>
        private int otherProcessesExecutionLockingTimeout = 15000;

        public int OtherProcessesExecutionLockingTimeout
        {
            get { return otherProcessesExecutionLockingTimeout; }
            set { otherProcessesExecutionLockingTimeout = value; }
        }

        /// <summary>
        /// Named semaphore, created here with a maximum count of 1, held by a launch from
        /// CreateSemaphoreAndLockExecution until it releases the semaphore after its first-instance
        /// decision.
        /// </summary>
        private Semaphore otherProcessesExecutionLockingSemaphore;

        public Semaphore OtherProcessesExecutionLockingSemaphore
        {
            get { return otherProcessesExecutionLockingSemaphore; }
            protected set { otherProcessesExecutionLockingSemaphore = value; }
        }

        public abstract string OtherProcessesExecutionLockingSemaphoreName { get; set; }

        [Flags]
        public enum SingleInstanceImplementation
        {
            None = 0,
            Mutex = 1 << 0,
            WcfService = 1 << 1,

            /// <summary>
            /// ManiacMode sets both bits, so IsFirstInstance and InitializeAsFirstInstance take
            /// both the mutex path and the WCF path.
            /// </summary>
            ManiacMode = Mutex | WcfService
        }


        /// <summary>
        /// A second assignment to ImplementationUsed throws even if it repeats the same value.
        /// </summary>
        private bool currentImplementationAssigned = false;
        private SingleInstanceImplementation implementationUsed = SingleInstanceImplementation.None;

        public SingleInstanceImplementation ImplementationUsed
        {
            get { return implementationUsed; }
            set
            {
                if (!currentImplementationAssigned)
                {
                    currentImplementationAssigned = true;
                    implementationUsed = value;
                }
                else
                {
                    throw new InvalidOperationException("Implementation can be setted only before IsFirstInstance getting!");
                }
            }
        }
        /// <summary>
        /// True when any bit of flag is set in implementationUsed; None as the flag always gives
        /// false.
        /// </summary>
        public bool ImplementationUsedContainsFlag(SingleInstanceImplementation flag)
        {
            return ((implementationUsed & flag) != 0);
        }

        /// <summary>
        /// Created by InitializeAsFirstInstance and kept for this object's life, so the mutex probe
        /// of a later launch finds the name taken.
        /// </summary>
        private Mutex currentMutex = null;
        public Mutex CurrentMutex
        {
            get { return currentMutex; }
            protected set { currentMutex = value; }
        }

        private WCFHostParametersBase currentWcfServiceHostParameters = null;

        public WCFHostParametersBase CurrentWcfServiceHostParameters
        {
            get { return currentWcfServiceHostParameters; }
            protected set { currentWcfServiceHostParameters = value; }
        }


        private object isFirstInstanseGetterLockObj = new object();

        /// <summary>
        /// Null until the first read; the lock lets concurrent first reads run the probes once and
        /// all get the same result.
        /// </summary>
        private bool? isFirstInstance = null;
        public virtual bool IsFirstInstance
        {
            get
            {
                lock (isFirstInstanseGetterLockObj)
                    if (!isFirstInstance.HasValue)
                    {
                        OnGettingIsFirstInstnceStarted();

                        // Starts as first, and each enabled check can only turn it to false.
                        isFirstInstance = true;

                        if (ImplementationUsedContainsFlag(SingleInstanceImplementation.Mutex))
                        {
                            bool createdOrOpened = true;
                            // createdOrOpened is false when the name already exists. The probe
                            // handle is closed at once so the probe alone does not mark this
                            // process as running; InitializeAsFirstInstance creates the mutex
                            // again.
                            var mut = new Mutex(false, ProgramId, out createdOrOpened);
                            mut.Close();
                            if (!createdOrOpened)
                            {
                                isFirstInstance = false;
                            }
                        }

                        if (ImplementationUsedContainsFlag(SingleInstanceImplementation.WcfService))
                        {
                            // A match also proves there is a service to send arguments to, so
                            // CanSendArguments is fixed here and its getter will not scan again.
                            if (ExistsWcfWithSameId(ProgramId))
                            {
                                isFirstInstance = false;
                                CanSendArguments = true;
                            }
                            else
                            {
                                CanSendArguments = false;
                            }
                        }

                        OnGettingIsFirstInstnceFinished(isFirstInstance.Value);
                    }

                return isFirstInstance.Value;
            }
            // Assignments are ignored; only the probes set the value.
            set
            {
            }
        }

        public bool GetIsFirstInstanceFromForcedOrRealValue(List<string> argsList)
        {
            // The force argument short-circuits the ||, so no probe runs when it is present; a
            // null list counts as having no arguments.
            return
                    (argsList != null && argsList.Contains(ForceFirstInstanceCommandLineArgument)) || //argument forced
                    IsFirstInstance; //if real first instance
        }

        private object canSendArgumentsGetterLockObj = new object();

        private bool? canSendArguments = null;
        public virtual bool CanSendArguments
        {
            get
            {
                lock (canSendArgumentsGetterLockObj)
                    if (!canSendArguments.HasValue)
                    {
                        // Reached only when IsFirstInstance has not assigned the value. Without
                        // the WcfService flag the && skips the process scan and gives false.
                        canSendArguments = ImplementationUsedContainsFlag(SingleInstanceImplementation.WcfService) && ExistsWcfWithSameId(ProgramId);
                    }

                return canSendArguments.Value;
            }
            protected set { canSendArguments = value; }
        }


        public abstract string ForceFirstInstanceCommandLineArgument { get; }

        public static SingleInstanceProgramBase Current { get; private set; }

        ILogger currentLogger = null;

        /// <summary>
        /// Returns 0 when the chosen Run*Instance returns normally. It returns 1 only when
        /// OnUnhandledException returns false. With the default true, the caught exception is
        /// rethrown out of Run after Cleanup has run in finally.
        /// </summary>
        public virtual int Run(string[] args)
        {
            Log("Run");

            int exitCode = 0;

            try
            {
                // Subscribed before anything else, so exceptions on other threads are also logged
                // and passed to ProcessGlobalUnhandledException.
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

                List<string> argsList = new List<string>(args);

                Log("if (SemaphoreId != null)", LogMessageLevel.Debug);
                OnProgramStarted(argsList);
                Log("if (SemaphoreId != null){ programStarted }", LogMessageLevel.Debug);

                // Blocks while another launch holds the semaphore, so first-instance decisions are
                // made one launch at a time unless a wait times out.
                CreateSemaphoreAndLockExecution();

                Log("!!!!!!!!CreateSemaphoreAndLockExecution x OtherProcessesExecutionLocked in the future", LogMessageLevel.Info);
                OnOtherProcessesExecutionLocked(argsList);
                Log("!!!!!!!!CreateSemaphoreAndLockExecution x OnOtherProcessesExecutionLocked Ok", LogMessageLevel.Debug);

                if (GetIsFirstInstanceFromForcedOrRealValue(argsList))
                {
                    Log("if (SingleInstanceProgramBase.Current.IsFirstInstance || argsList.Contains('ForceFirstInstanceCommandLineArgument'))", LogMessageLevel.Info);
                    // The mutex and service exist before the semaphore is released, so the next
                    // launch's probes already find them. RunFirstInstance runs only after the
                    // release, so a long-running first instance does not hold other launches back.
                    InitializeAsFirstInstance();
                    Log("InitializeAsFirstInstance Ok", LogMessageLevel.Debug);

                    ReleaseSemaphore();
                    Log("Release InitializeAsFirstInstance:");

                    RunFirstInstance(argsList);
                }
                else
                {
                    Log("!SingleInstanceProgramBase.Current.IsFirstInstance", LogMessageLevel.Info);

                    // Arguments are sent only when a matching service was found; otherwise this
                    // launch ends without passing them anywhere.
                    if (CanSendArguments)
                    {
                        Log("if (SingleInstanceProgramBase.Current.CanSendArguments)", LogMessageLevel.Info);

                        SendArgumentsToFirstInstance(args);
                    }

                    Log("InitializeAsFirstInstance Ok", LogMessageLevel.Debug);
                    ReleaseSemaphore();
                    Log("Release SendArgumentsToFirstInstance:");

                    RunSecondInstance(argsList);
                }
            }
            catch (Exception ex)
            {
                Log("==========================\r\nException start:\r\n" + ex.ToString());

                ProcessGlobalUnhandledException(ex);
                exitCode = 1;
            }
            finally
            {
                Log(">>>>>>  SingleInstanceProgramBase.Run Cleanup();");
                // Runs on every path, including a rethrow from the catch, and closes the hosted
                // service if one was started.
                Cleanup();
            }

            Log("Exit Code= " + exitCode);

            return exitCode;
        }

        private void CreateSemaphoreAndLockExecution()
        {
            string semaphoreId = OtherProcessesExecutionLockingSemaphoreName;
            try
            {
                otherProcessesExecutionLockingSemaphore = Semaphore.OpenExisting(semaphoreId);

                if (otherProcessesExecutionLockingSemaphore != null)
                {
                    // Each timed-out wait releases the semaphore once and waits again, which
                    // limits how long a launch that never releases can block others. For example,
                    // with the default of 15000 a launch behind a hung one proceeds after about 15
                    // seconds: its own Release raises the count to 1 and the next WaitOne takes
                    // it.
                    while (!otherProcessesExecutionLockingSemaphore.WaitOne(OtherProcessesExecutionLockingTimeout, true))
                    {
                        ReleaseSemaphore();
                    }
                }
                else
                {
                    otherProcessesExecutionLockingSemaphore = new Semaphore(0, 1, semaphoreId);
                }

            }
            catch
            {
                // OpenExisting throws when no semaphore of that name exists yet, and this branch
                // creates it already held. A launch that created it in the meantime holds it, so
                // this one then waits for it as above.
                bool createdNew;
                otherProcessesExecutionLockingSemaphore = new Semaphore(0, 1, semaphoreId, out createdNew); //first time
                if (!createdNew)
                {
                    while (!otherProcessesExecutionLockingSemaphore.WaitOne(OtherProcessesExecutionLockingTimeout, true))
                    {
                        ReleaseSemaphore();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the count from before the release, or -1 when there is no semaphore or Release
        /// throws. Exceptions are swallowed, so an extra release while the count is already at its
        /// maximum is ignored.
        /// </summary>
        private int ReleaseSemaphore()
        {
            int r = -1;
            try
            {
                if (otherProcessesExecutionLockingSemaphore != null)
                {
                    r = otherProcessesExecutionLockingSemaphore.Release();
                }
            }
            catch
            {
            }

            return r;
        }

        protected virtual void OnProgramStarted(List<string> argsList)
        {
        }

        protected virtual void OnOtherProcessesExecutionLocked(List<string> argsList)
        {
        }

        protected virtual void OnGettingIsFirstInstnceStarted()
        { }

        protected virtual void OnGettingIsFirstInstnceFinished(bool isFirstInstance)
        { }

        /// <summary>
        /// Creates the named mutex again without owning it and keeps it in currentMutex. With the
        /// WcfService flag it also hosts the service that later launches query for the id. The
        /// result of StartWcfService is not checked here.
        /// </summary>
        public virtual void InitializeAsFirstInstance()
        {
            OnInitializationAsFirstInstanceStarted();

            if (ImplementationUsedContainsFlag(SingleInstanceImplementation.Mutex))
            {
                currentMutex = new Mutex(false, ProgramId);
            }

            if (ImplementationUsedContainsFlag(SingleInstanceImplementation.WcfService))
            {
                StartWcfService();
            }

            OnInitializationAsFirstInstanceFinished();
        }

        protected virtual void OnInitializationAsFirstInstanceStarted()
        {
        }

        protected virtual void OnInitializationAsFirstInstanceFinished()
        {
        }

        public virtual void SendArgumentsToFirstInstance(string[] args)
        {
            OnSendArgumentsToFirstInstanceStarted();

            // Scans the processes again instead of reusing the client found during
            // IsFirstInstance. If the first instance has gone in the meantime, client is null and
            // nothing is sent.
            var client = GetWcfWithSameIdClient(ProgramId);
            if (client != null)
            {
                client.SendArguments(args);
                client.Close();
            }

            OnSendArgumentsToFirstInstanceFinished();
        }

        protected virtual void OnSendArgumentsToFirstInstanceStarted()
        {
        }

        protected virtual void OnSendArgumentsToFirstInstanceFinished()
        {
        }

        /// <summary>
        /// With the default OnUnhandledException, ProcessGlobalUnhandledException rethrows. The
        /// Cleanup below is then reached only when that override returns false or the object is not
        /// an Exception, and in the latter case the semaphore is not released.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var exc = e.ExceptionObject as Exception;
            if (exc != null)
            {
                Log("Unhandled Exception:" + exc.ToString());
                ProcessGlobalUnhandledException(exc);
            }
            else
            {
                Log("Unhandled Exception!!!:" + Convert.ToString(e.ExceptionObject) + ",\r\nAsSting Exception:");
            }

            Log(">>>>>>  SingleInstanceProgramBase.Run Cleanup();");
            Cleanup();
        }

        /// <summary>
        /// Releases the semaphore in both branches, so a failed launch does not keep others waiting
        /// for the timeout. OnUnhandledException decides whether the exception is rethrown (true)
        /// or swallowed (false).
        /// </summary>
        protected virtual void ProcessGlobalUnhandledException(Exception ex)
        {
            bool process = OnUnhandledException(ex);
            if (process)
            {
                Log("InitializeAsFirstInstance Ok", LogMessageLevel.Debug);
                ReleaseSemaphore();
                Log("ReleaseSemaphore After Exception:", LogMessageLevel.Debug);

                throw ex;
            }
            else
            {
                Log("InitializeAsFirstInstance Ok", LogMessageLevel.Debug);
                ReleaseSemaphore();
            }
        }

        /// <summary>
        /// Default true makes ProcessGlobalUnhandledException rethrow; an override returning false
        /// makes Run return 1 instead.
        /// </summary>
        public virtual bool OnUnhandledException(Exception ex)
        {
            return true;
        }

        /// <summary>
        /// Closes the service host if StartWcfService stored one, then calls OnCleanup.
        /// </summary>
        public void Cleanup()
        {
            if (currentWcfServiceHostParameters != null)
                currentWcfServiceHostParameters.Close();

            OnCleanup();
        }

        protected virtual void OnCleanup()
        {
        }


        public virtual ILogger CurrentLogger
        {
            get { return currentLogger; }
            set { currentLogger = value; }
        }

        /// <summary>
        /// Does nothing until CurrentLogger is assigned; this class never assigns it.
        /// </summary>
        public virtual void Log(string message)
        {
            ILogger l = CurrentLogger;
            if (l != null)
                l.Log(message);
        }

        public virtual void Log(string message, LogMessageLevel level)
        {
            ILogger l = CurrentLogger;
            if (l != null)
                l.Log(message, level);
        }

        /// <summary>
        /// Considers only processes with the current process name and reaches each at the address
        /// GetSingleInstanceWcfUri builds from its process id. A process whose client cannot be
        /// created is compared as String.Empty. The loop stops at the first service whose GetID
        /// equals id.
        /// </summary>
        protected virtual bool ExistsWcfWithSameId(string id)
        {
            bool exists = false;

            Process currentProcess = Process.GetCurrentProcess();

            string programName = currentProcess.ProcessName;
            int currentProcessId = currentProcess.Id;

            var processes = Process.GetProcessesByName(programName);

            foreach (Process p in processes)
            {
                if (p.Id == currentProcessId)
                    continue;

                var wcfClient = CreateSingleInstanceServiceClient(p.Id);

                var idFromWcf = String.Empty;
                if (wcfClient != null)
                {
                    idFromWcf = wcfClient.GetID();
                    wcfClient.Close();
                }

                if (idFromWcf == id)
                {
                    exists = true;
                    break;
                }
            }

            return exists;
        }

        /// <summary>
        /// Same scan as ExistsWcfWithSameId, but the matching client is returned still open and the
        /// caller must close it. Clients that do not match are closed here.
        /// </summary>
        protected virtual SingleInstanceServiceClient GetWcfWithSameIdClient(string id)
        {
            SingleInstanceServiceClient result = null;

            Process currentProcess = Process.GetCurrentProcess();

            string programName = currentProcess.ProcessName;
            int currentProcessId = currentProcess.Id;

            var processes = Process.GetProcessesByName(programName);

            foreach (Process p in processes)
            {
                if (p.Id == currentProcessId)
                    continue;

                var wcfClient = CreateSingleInstanceServiceClient(p.Id);

                var idFromWcf = String.Empty;
                if (wcfClient != null)
                {
                    idFromWcf = wcfClient.GetID();
                }

                if (idFromWcf == id)
                {
                    result = wcfClient;
                    break;
                }

                if (wcfClient != null)
                    wcfClient.Close();
            }

            return result;
        }

        /// <summary>
        /// Any exception while building or opening the client returns null instead of propagating.
        /// </summary>
        public virtual SingleInstanceServiceClient CreateSingleInstanceServiceClient(int processId)
        {
            try
            {
                // Security mode None with no transport protection, the same settings
                // StartWcfService gives the host; the two bindings must agree to connect.
                NetNamedPipeBinding pipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
                pipeBinding.Security.Transport.ProtectionLevel = ProtectionLevel.None;

                WCFClientParametersBase clientParameters = new WCFClientParametersBase()
                {
                    ClientBinding = pipeBinding,
                    AssociatedWCFUri = GetSingleInstanceWcfUri(processId),
                };

                var client = new SingleInstanceServiceClient(clientParameters.ClientBinding, clientParameters.ServiceAddress);

                client.Open();

                return client;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Closes any earlier host, then hosts one SingleInstanceService object at this process's
        /// own address with GetProgramId and OnExternalArgumentsArrived as callbacks. If Start
        /// fails, it returns false without storing the new parameters or subscribing the fault
        /// handler.
        /// </summary>
        public virtual bool StartWcfService()
        {
            if (currentWcfServiceHostParameters != null)
                currentWcfServiceHostParameters.Close();

            NetNamedPipeBinding pipeBinding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None);
            pipeBinding.Security.Transport.ProtectionLevel = ProtectionLevel.None;

            SingleInstanceService wcfService = new SingleInstanceService(GetProgramId, OnExternalArgumentsArrived);

            WCFHostParametersBase hostParameters = new WCFHostParametersBase()
            {
                HostBinding = pipeBinding,
                AssociatedWCFUri = GetSingleInstanceWcfUri(Process.GetCurrentProcess().Id),
                ContractType = typeof(ISingleInstanceService),
                ServiceType = typeof(SingleInstanceService),
                ServiceSingletonInstance = wcfService,
            };


            if (hostParameters.Start())
            {
                this.currentWcfServiceHostParameters = hostParameters;

                hostParameters.ServiceFaulted += OnSingleInstanceWcfServiceFaulted;
                return true;
            }
            else
            {
                return false;
            }
        }

        public abstract void RunFirstInstance(List<string> argsList);
        public abstract void RunSecondInstance(List<string> argsList);

        public abstract void OnExternalArgumentsArrived(string[] args);

        /// <summary>
        /// Must give each process id its own address, since hosting and scanning reach a process
        /// only through this.
        /// </summary>
        public abstract WCFUriBase GetSingleInstanceWcfUri(int processId);

        /// <summary>
        /// Default ignores ServiceFaulted, so a faulted service is left as it is.
        /// </summary>
        protected virtual void OnSingleInstanceWcfServiceFaulted(WCFHostParametersBase sender)
        {
        }

    }
}
