/*
 * Entry point for the reminder program, which may run only once per user. Main turns on both the
 * mutex check and the named-pipe service check, then hands control to the base Run. A first launch
 * starts the WPF App and returns only when it exits. A later launch returns at once, after the
 * base class has forwarded its arguments to the running instance if it found one. The running
 * instance hands those arguments to OnExternalArgumentsArrived.
 */
using System;
using System.Collections.Generic;
using System.Windows;

using ReminderSystem.SingleInstance;
using ReminderSystem.WCFHelpers;


namespace ReminderSystem
{
    public class Program : SingleInstanceProgramBase
    {
        public Program()
        {
        }

        [STAThreadAttribute]
        public static int Main(string[] args)
        {
            // ImplementationUsed accepts a single assignment, so it is set here before Run first
            // reads IsFirstInstance.
            Program p = new Program() { ImplementationUsed = SingleInstanceImplementation.ManiacMode };
            return p.Run(args);
        }

        #region Overrides
        public override string ProgramId { get { return SystemConstants.ProgramUniqueIdString; } set { throw new NotSupportedException("ProgramId is read-only."); } }
        public override string OtherProcessesExecutionLockingSemaphoreName { get { return SystemConstants.SemaphoreId; } set { throw new NotSupportedException("OtherProcessesExecutionLockingSemaphoreName is read-only."); } }

        public override string ForceFirstInstanceCommandLineArgument
        {
            get { return CommandLineArgsProcessor.ForceFirstInstanceCommandLineToken; }
        }

        public override void RunFirstInstance(List<string> argsList)
        {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }

        public override void OnExternalArgumentsArrived(string[] args)
        {
            CommandLineArgsProcessor.ProcessArgs(args);
        }

        public override void RunSecondInstance(List<string> argsList)
        {
        }


        /// <summary>
        /// The address ends with the process id, so each process of this name listens at its own
        /// address. The scan in the base class reaches every one of them through this method.
        /// </summary>
        public override WCFUriBase GetSingleInstanceWcfUri(int processId)
        {
            return new WCFUri()
            {
                UserName = WCFUri.AppUserName,
                ServiceAddr = SystemConstants.WCFSIngleInstanceAddr,
                Suffix = processId.ToString()
            };
        }

        #endregion

    }
}
