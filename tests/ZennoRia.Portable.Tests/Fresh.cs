using System;
using System.Collections.Generic;
using System.Reflection;
using ConMan;
using CyraZo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZennoRia.Portable.Tests
{
    /// <summary>
    /// Every test starts from new singletons and observer lists over the shipped printers, with a message service that
    /// writes down what the user is told.
    /// </summary>
    public class Fresh : IErrorNotificationService
    {
        public readonly List<string> Messages = new List<string>();

        public Fresh()
        {
            NORLAVEXWinConManManager.Destroy();
            foreach (Type type in typeof(NORLAVEXWinConManManager).Assembly.GetTypes())
                type.GetField("m_observerList", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            Printers.Reload();
            foreach (Type type in typeof(SettingsManager).Assembly.GetTypes())
                type.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            typeof(ShelfManager).GetField("_allModelsStorageService", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            NotificationManager.Instance.InitializeNotificationService(this);
        }

        public void ShowErrorMessage(string error) => Messages.Add(error);
        public void ShowMessage(string title, string message) => Messages.Add(title + ": " + message);
    }
}
