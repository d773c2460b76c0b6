/*
 * Tests for the single-instance start-up in Program: which branch a launch takes, that the
 * semaphore guarding each launch is free again afterwards, that two racing launches never hold it
 * together, and how the WCF addresses are built. Subclasses replace the real branches with
 * recorders. This lets a test start nested launches from inside the first instance's branch while
 * that instance still holds its mutex and its open service host.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceModel;
using System.Threading;
using ReminderSystem.WCFHelpers;
using Xunit;

namespace ReminderSystem.Tests
{
    public class SingleInstanceTests
    {
        /// <summary>
        /// The program itself, with both branches only recording that they ran.
        /// </summary>
        private class RecordingProgram : Program
        {
            /// <summary>
            /// These fields are filled inside the branch, where the mutex and service host are
            /// live, so a test can check them after Run returns.
            /// </summary>
            public string Branch;
            public CommunicationState HostState;
            public string HostAddress;
            public bool HoldsMutex;
            /// <summary>
            /// Runs inside the first branch, letting a test start further launches while this
            /// instance is active.
            /// </summary>
            public Action WhileFirst;

            public override void RunFirstInstance(List<string> argsList)
            {
                Branch = "first";
                HoldsMutex = CurrentMutex != null;
                HostState = CurrentWcfServiceHostParameters.CmpServiceHost.State;
                HostAddress = CurrentWcfServiceHostParameters.AssociatedWCFUri.FullAddress;
                if (WhileFirst != null)
                    WhileFirst();
            }

            public override void RunSecondInstance(List<string> argsList)
            {
                Branch = "second";
            }
        }

        /// <summary>
        /// The program with its own semaphore, marking the time it holds it.
        /// </summary>
        private class RacingProgram : Program
        {
            public string SemaphoreName;
            public Action WhileLocked;

            /// <summary>
            /// The test assigns a new name for each race. Assignments through the setter are
            /// ignored, so that name stays in use.
            /// </summary>
            public override string OtherProcessesExecutionLockingSemaphoreName { get { return SemaphoreName; } set { } }

            /// <summary>
            /// Runs while the semaphore is held. The test's action counts the holders to detect any
            /// overlap.
            /// </summary>
            protected override void OnOtherProcessesExecutionLocked(List<string> argsList)
            {
                WhileLocked();
            }

            public override void RunFirstInstance(List<string> argsList)
            {
            }
        }

        /// <summary>
        /// Runs one launch and requires exit code 0. The zero-timeout WaitOne succeeds only if the
        /// semaphore was left free, and since that wait takes it, it is released again before
        /// returning.
        /// </summary>
        private static RecordingProgram Run(Action whileFirst, params string[] args)
        {
            var program = new RecordingProgram { ImplementationUsed = Program.SingleInstanceImplementation.ManiacMode, WhileFirst = whileFirst };
            Assert.Equal(0, program.Run(args));
            // A semaphore left taken would hold the next launch for the whole locking timeout.
            Assert.True(program.OtherProcessesExecutionLockingSemaphore.WaitOne(0), "Run left the semaphore taken");
            program.OtherProcessesExecutionLockingSemaphore.Release();
            return program;
        }

        [Fact]
        public void OnlyTheFirstRunOrAForcedOneTakesTheFirstInstanceBranch()
        {
            RecordingProgram second = null, forced = null;
            // Both nested launches run while the first still holds the mutex. The plain one must
            // therefore see an existing instance, and the forced token overrides that.
            RecordingProgram first = Run(() =>
            {
                second = Run(null, "RegistryDirty", "3");
                forced = Run(null, CommandLineArgsProcessor.ForceFirstInstanceCommandLineToken);
            }, "FilesDeleted");

            Assert.Equal("first", first.Branch);
            Assert.True(first.HoldsMutex);
            Assert.Equal(CommunicationState.Opened, first.HostState);
            // The host must listen on the address derived from this process's id.
            Assert.Equal(first.GetSingleInstanceWcfUri(Process.GetCurrentProcess().Id).FullAddress, first.HostAddress);
            Assert.Equal("second", second.Branch);
            Assert.Equal("first", forced.Branch);
            // Run itself checks that this later launch leaves the semaphore free as well.
            Run(null);
        }

        [Fact]
        public void TwoLaunchesThatBothFindNoSemaphoreTakeItInTurn()
        {
            int holders = 0, together = 0;
            Action whileLocked = () =>
            {
                if (Interlocked.Increment(ref holders) > 1)
                    Interlocked.Increment(ref together);
                // The sleep keeps the lock held long enough that an overlapping holder would be
                // counted.
                Thread.Sleep(2);
                Interlocked.Decrement(ref holders);
            };

            // The gap between a failed open and the create is short, so the pair races many times.
            for (int i = 0; i < 300; i++)
            {
                // A new name each round means no semaphore exists yet, so both threads try to open
                // it, fail, and create it.
                string name = "ReminderSystemTests" + Guid.NewGuid().ToString("N");
                // The barrier releases both threads at once, so their opens and creates overlap as
                // closely as possible.
                var start = new Barrier(2);
                ThreadStart launch = () =>
                {
                    var program = new RacingProgram { ImplementationUsed = Program.SingleInstanceImplementation.None, SemaphoreName = name, WhileLocked = whileLocked };
                    start.SignalAndWait();
                    program.Run(new string[0]);
                };
                var threads = new[] { new Thread(launch), new Thread(launch) };
                foreach (var thread in threads)
                    thread.Start();
                foreach (var thread in threads)
                    thread.Join();
            }

            // Any round in which both threads were inside the locked section at once would have
            // raised this count.
            Assert.Equal(0, together);
        }

        [Fact]
        public void TheSingleInstanceAddressIsTheLoopbackPipeOfUserServiceAndPid()
        {
            WCFUriBase uri = new Program().GetSingleInstanceWcfUri(4242);

            // The pipe address is the loopback host, then the user name, the service and the
            // process id, ending with a slash.
            Assert.Equal("net.pipe://127.0.0.1/Wcf/service/" + WCFUriBase.AppUserName + "/SingleInstance/4242/", uri.FullAddress);
        }

        [Fact]
        public void TheReminderServiceAddressHasOneSchemeAndNoDoubledSlashes()
        {
            WCFUriBase uri = new WCFHelpers.WCFUri { UserName = "user", ServiceAddr = "Reminder", Suffix = "7" };

            // The parent address puts the service file before the user name, service and suffix,
            // with one scheme and single slashes throughout.
            Assert.Equal("http://taldaria.net/service/Reminder.svc/user/Reminder/7/", uri.FullParrentAddress);
        }
    }
}
