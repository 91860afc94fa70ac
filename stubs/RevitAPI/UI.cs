// Stand-in for the Revit API (Autodesk.Revit.UI), which can't be had here: only the members that
// src/App.cs calls, plus the UIControlledApplication constructor that the example and tests need.
using System;
using System.Collections.Generic;
using System.Windows.Media;

using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
    }

    /// <summary>
    /// Keeps the ribbon tabs and their panels; a tab or a panel whose name already exists throws.
    /// </summary>
    public class UIControlledApplication
    {
        readonly Dictionary<string, List<RibbonPanel>> tabs = new Dictionary<string, List<RibbonPanel>>();

        public UIControlledApplication(AddInId activeAddInId)
        {
            ActiveAddInId = activeAddInId;
        }

        public AddInId ActiveAddInId { get; }

        public void CreateRibbonTab(string tabName)
        {
            tabs.Add(tabName, new List<RibbonPanel>());
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (tabs[tabName].Exists(p => p.Name == panelName))
            {
                throw new ArgumentException("A panel named " + panelName + " already exists.");
            }
            RibbonPanel panel = new RibbonPanel(panelName);
            tabs[tabName].Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName)
        {
            return tabs[tabName];
        }
    }

    public class RibbonPanel
    {
        public RibbonPanel(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool Enabled { get; set; } = true;

        public RibbonItem AddItem(PushButtonData data)
        {
            // Ignores the button data and returns a bare PushButton, where Revit builds the button
            // from that data.
            return new PushButton();
        }

        public IList<RibbonItem> AddStackedItems(PushButtonData data1, PushButtonData data2)
        {
            return new List<RibbonItem> { new PushButton(), new PushButton() };
        }
    }

    public class RibbonItem
    {
    }

    public class PushButton : RibbonItem
    {
    }

    public enum ContextualHelpType
    {
        Url
    }

    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
        }
    }

    public class PushButtonData
    {
        /// <summary>
        /// All arguments are ignored, where Revit's PushButtonData keeps its name, text, assembly
        /// and class name.
        /// </summary>
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
        }

        public ImageSource Image { get; set; }

        public ImageSource LargeImage { get; set; }

        public void SetContextualHelp(ContextualHelp contextualHelp)
        {
        }
    }
}
