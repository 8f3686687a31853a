/*
 * Rebuilds the connection manager and its observer lists before each test and records every
 * callback as a short string, so tests can compare what the manager reported against an expected
 * list. The constructor first destroys any earlier manager, clears each static m_observerList
 * field it finds by reflection and reloads Printers. It then gets a new manager and attaches one
 * observer of each kind; Dispose destroys the manager again. Because this state is static, the
 * assembly attribute turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ConMan;
using CyraZo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyraZo.Tests
{
    /// <summary>
    /// A fresh manager and observer lists over the shipped printers, with observers that write down every event they get.
    /// </summary>
    public class Recorder : IDisposable
    {
        /// <summary>
        /// Entries look like "added 2", "connected 0" or "error &lt;cmd&gt; &lt;index&gt;
        /// &lt;code&gt; &lt;category&gt; &lt;message&gt;", in the order they arrive.
        /// </summary>
        public readonly List<string> Events = new List<string>();
        public readonly NORLAVEXWinConManManager Manager;
        /// <summary>
        /// Set only by the Cube3 overload of the properties observer, so it stays null until a
        /// Cube3 printer reports its properties.
        /// </summary>
        public NORLAVEXWinCube3Printer LastCube3;

        public Recorder()
        {
            NORLAVEXWinConManManager.Destroy();
            // Setting each matching field to null drops observers attached by an earlier test;
            // types without the field get null from GetField and are skipped.
            foreach (Type type in typeof(NORLAVEXWinConManManager).Assembly.GetTypes())
                type.GetField("m_observerList", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            Printers.Reload();
            Manager = NORLAVEXWinConManManager.GetInstance();
            Manager.AttachDeviceAddedUIObserver(new Added(this));
            Manager.AttachDeviceStateChangeObserver(new StateChange(this));
            Manager.AttachVitalParametersObserver(new Vital(this));
            Manager.AttachErrorNotificationObserver(new Errors(this));
            // Unlike the other four, the properties observer is attached to a static subject
            // rather than to the manager instance.
            NORLAVEXWinGetAllPropertiesSubject.AttachObservers(new Properties(this));
        }

        public void Dispose() => NORLAVEXWinConManManager.Destroy();

        class Added : NORLAVEXWinDeviceAddedUIObserver
        {
            readonly Recorder r;
            public Added(Recorder r) { this.r = r; }
            public override void UpdateActionDeviceAddedUIObserver(int h) => r.Events.Add("added " + h);
        }

        class StateChange : NORLAVEXWinDeviceStateChangeObserver
        {
            readonly Recorder r;
            public StateChange(Recorder r) { this.r = r; }
            public override void UpdateActionDeviceConnected(int h) => r.Events.Add("connected " + h);
            public override void UpdateActionDeviceConnectFailed(int h) => r.Events.Add("connect failed " + h);
            public override void UpdateActionDeviceDisconnected(int h) => r.Events.Add("disconnected " + h);
        }

        class Vital : NORLAVEXWinVitalParametersObserver
        {
            readonly Recorder r;
            public Vital(Recorder r) { this.r = r; }
            public override void UpdateActionVitalParametersObserver(NORLAVEXWinCmdIdentifier id) => r.Events.Add(id.GetCmd() + " " + id.GetDeviceIndex());
        }

        class Errors : NORLAVEXManagedErrorNotificationObserver
        {
            readonly Recorder r;
            public Errors(Recorder r) { this.r = r; }
            public override void UpdateAction(NORLAVEXMgdErrorResponse e) =>
                r.Events.Add($"error {e.GetCmd()} {e.GetIndex()} {e.GetErrorCode()} {e.GetErrorCategory()} {e.GetErrorMsg()}");
        }

        class Properties : NORLAVEXWinGetAllPropertiesObserver
        {
            readonly Recorder r;
            public Properties(Recorder r) { this.r = r; }
            public override void UpdateActionDeviceStatusObserver(NORLAVEXWinCube3Printer d) { r.LastCube3 = d; r.Events.Add("properties " + d.GetDeviceName()); }
            public override void UpdateActionDeviceStatusObserver(NORLAVEXWinCubeProPrinter d) => r.Events.Add("properties " + d.GetDeviceName());
            public override void UpdateActionDeviceStatusObserver(NORLAVEXWinEkocyclePrinter d) => r.Events.Add("properties " + d.GetDeviceName());
        }
    }
}
