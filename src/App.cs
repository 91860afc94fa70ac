/*
 * Builds the add-in's ribbon when Revit starts and registers a dynamic model updater that writes a
 * swing label onto doors. OnStartup creates or reuses the CCtools tab and its two panels, fills
 * them with push buttons that all name the Command class, then registers FamilyInstanceUpdater
 * with triggers on family instances. Revit then calls the updater's Execute for added or changed
 * instances, and Start copies either the left or the right abbreviation from the door's type into
 * an instance parameter, chosen by the flip state. OnShutdown unregisters the updater by
 * rebuilding the same fixed id.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.UI.Selection;

using System.IO;
using System.Windows.Media.Imaging;


namespace DraraTec
{
    class App : Autodesk.Revit.UI.IExternalApplication
    {

        //Cesta k soubory.
        static string ExecutingAssemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
        /// <summary>
        /// Button images are loaded from files sitting beside the add-in assembly, so this folder
        /// is the base for every image path below.
        /// </summary>
        static string ExecutingAssemblyDirectory = Path.GetDirectoryName(ExecutingAssemblyPath);
        
        public Result OnStartup(UIControlledApplication application)
        {
            try
            {
                application.CreateRibbonTab("CCtools");
            }
            catch
            {
                //tab, jiz existuje.
            }

            RibbonPanel ripaBP;
            RibbonPanel ripaBN;
            // If creating either panel throws, for example because the panel is already there,
            // both panels are looked up by name instead. Find returns null for a name it does not
            // find, and the AddStackedItems and AddItem calls below then have no panel to work on.
            try
            {
                ripaBN = application.CreateRibbonPanel("CCtools", "CCtools");
                ripaBP = application.CreateRibbonPanel("CCtools", "CCtools – MEP");
            }
            catch
            {
                ripaBN = application.GetRibbonPanels("CCtools").Find(ab => ab.Name == "CCtools");
                ripaBP = application.GetRibbonPanels("CCtools").Find(ab => ab.Name == "CCtools – MEP");

            }
            
            // The first argument is the internal button name, which must be unique within the
            // ribbon, and the second is the visible label. Every button in this method names the
            // same command class.
            PushButtonData p1 = new PushButtonData("pBD1", "Popiska VZT", ExecutingAssemblyPath, "DraraTec.Command");
            p1.SetContextualHelp(new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, "http://www.revit-tools.example/"));
            p1.Image  = new BitmapImage(new Uri(ExecutingAssemblyDirectory + "\\MisaToCZPopisVZT1.png"));

            PushButtonData p2 = new PushButtonData("pBD2", "Otočit popisku", ExecutingAssemblyPath, "DraraTec.Command");
            p2.SetContextualHelp(new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, "http://www.revit-tools.example/"));
            p2.Image = new BitmapImage(new Uri(ExecutingAssemblyDirectory + "\\MisaToCZPopisVZT2.png"));

            // Stacked items are drawn small, which is why p1 and p2 set Image while the single
            // buttons below set LargeImage.
            ripaBP.AddStackedItems(p1, p2);


            // The whole panel starts disabled, so its buttons show greyed out until the panel's
            // Enabled flag is set back to true.
            ripaBP.Enabled = false;
            

            PushButtonData p10 = new PushButtonData("pBD10", "Uložit", ExecutingAssemblyPath, "DraraTec.Command");
            p10.SetContextualHelp(new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, "http://www.revit-tools.example/"));
            p10.LargeImage = new BitmapImage(new Uri(ExecutingAssemblyDirectory + "\\MisaToCZ25Save.png"));

            PushButtonData p11 = new PushButtonData("pBD11", "Uložit jako", ExecutingAssemblyPath, "DraraTec.Command");
            p11.SetContextualHelp(new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, "http://www.revit-tools.example/"));
            p11.LargeImage = new BitmapImage(new Uri(ExecutingAssemblyDirectory + "\\MisaToCZ27SaveAs.png"));

            PushButtonData p12 = new PushButtonData("pBD12", "Sync", ExecutingAssemblyPath, "DraraTec.Command");
            p12.SetContextualHelp(new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, "http://www.revit-tools.example/"));
            p12.LargeImage = new BitmapImage(new Uri(ExecutingAssemblyDirectory + "\\MisaToCZ40Synchronization.png"));

            PushButtonData p13 = new PushButtonData("pBD13", "Tisk", ExecutingAssemblyPath, "DraraTec.Command");
            p13.SetContextualHelp(new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, "http://www.revit-tools.example/"));
            p13.LargeImage = new BitmapImage(new Uri(ExecutingAssemblyDirectory + "\\MisaToCZ42Print.png"));

            PushButtonData p14 = new PushButtonData("pBD14", "Kopírovat ve výkazu", ExecutingAssemblyPath, "DraraTec.Command");
            p14.SetContextualHelp(new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, "http://www.revit-tools.example/"));
            p14.LargeImage = new BitmapImage(new Uri(ExecutingAssemblyDirectory + "\\MisaToCZ50Schedule2SharedPrm.png"));

            PushButtonData p15 = new PushButtonData("pBD15", "Sloučit ve výkazu", ExecutingAssemblyPath, "DraraTec.Command");
            p15.SetContextualHelp(new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, "http://www.revit-tools.example/"));
            p15.LargeImage = new BitmapImage(new Uri(ExecutingAssemblyDirectory + "\\MisaToCZ55concatenate.png"));

            PushButtonData p16 = new PushButtonData("pBD16", "Čisti", ExecutingAssemblyPath, "DraraTec.Command");
            p16.SetContextualHelp(new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, "http://www.revit-tools.example/"));
            p16.LargeImage = new BitmapImage(new Uri(ExecutingAssemblyDirectory + "\\MisaToCZ60Cleaner.png"));

            PushButtonData p17 = new PushButtonData("pBD17", "Kóty: Vypnuto", ExecutingAssemblyPath, "DraraTec.Command");
            p17.SetContextualHelp(new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.Url, "http://www.revit-tools.example/"));
            p17.LargeImage = new BitmapImage(new Uri(ExecutingAssemblyDirectory + "\\MisaToCZVyskaVyp.png"));

            // Buttons appear on the panel in the order they are added here.
            PushButton btnA1 = ripaBN.AddItem(p10) as PushButton;
            PushButton btnA2 = ripaBN.AddItem(p11) as PushButton;
            PushButton btnA3 = ripaBN.AddItem(p12) as PushButton;
            PushButton btnA4 = ripaBN.AddItem(p13) as PushButton;
            PushButton btnA5 = ripaBN.AddItem(p14) as PushButton;
            PushButton btnA6 = ripaBN.AddItem(p15) as PushButton;
            PushButton btnA7 = ripaBN.AddItem(p16) as PushButton;
            PushButton btnA8 = ripaBN.AddItem(p17) as PushButton;
            
            ripaBN.Enabled = false;



            // The second argument registers the updater as optional.
            FamilyInstanceUpdater FITUp = new FamilyInstanceUpdater(application.ActiveAddInId);
            UpdaterRegistry.RegisterUpdater(FITUp, true);

            // Trigger updater for all FamilyInstance elements  
            //  Identify newly placed FamilyInstance elements:  
            UpdaterRegistry.SetIsUpdaterOptional(FITUp.GetUpdaterId(), true);
            // The class filter means only FamilyInstance elements ever reach Execute. Walls, rooms
            // and other element kinds never trigger it.
            ElementClassFilter DuvFilter = new ElementClassFilter(typeof(FamilyInstance));
            // Two triggers are added: any change to a matching element, and the addition of a new
            // one. Added and modified ids reach Execute in separate lists.
            UpdaterRegistry.AddTrigger(FITUp.GetUpdaterId(), DuvFilter, Element.GetChangeTypeAny());
            UpdaterRegistry.AddTrigger(FITUp.GetUpdaterId(), DuvFilter, Element.GetChangeTypeElementAddition());

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            // A fresh instance is made only to get the id. Its id comes from the same add-in id
            // and the fixed GUID, so it equals the one registered at startup.
            FamilyInstanceUpdater updater = new FamilyInstanceUpdater(application.ActiveAddInId);
            UpdaterRegistry.UnregisterUpdater(updater.GetUpdaterId());
            return Autodesk.Revit.UI.Result.Succeeded;
        }


        public class FamilyInstanceUpdater : IUpdater
        {
            /// <summary>
            /// These fields are static, so every instance shares them, and each constructor call
            /// overwrites them.
            /// </summary>
            static AddInId m_appId;
            static UpdaterId m_updaterId;
            public FamilyInstanceUpdater(AddInId id)
            {
                m_appId = id;
                // A constant GUID keeps the updater id the same across sessions and across the two
                // instances made in OnStartup and OnShutdown.
                m_updaterId = new UpdaterId(m_appId, new Guid("D5B98942-7096-47C7-81D0-86F992177A24"));
            }
            
            /// <summary>
            /// Revit runs Execute inside its own transaction, so Start can set parameters without
            /// opening one. New elements are processed before modified ones.
            /// </summary>
            public void Execute(UpdaterData data)
            {

                Document doc = data.GetDocument();
                Start(doc, data.GetAddedElementIds());
                Start(doc, data.GetModifiedElementIds());

            }

            public string GetAdditionalInformation()
            {
                return "Kontrola otevírání dveří.";
            }

            public ChangePriority GetChangePriority()
            {
                // The priority tells Revit in which group this updater runs relative to other
                // updaters.
                return ChangePriority.DoorsOpeningsWindows;
            }

            public UpdaterId GetUpdaterId()
            {
                return m_updaterId;
            }

            public string GetUpdaterName()
            {
                return "Otevírání dveří.";
            }

            /// <summary>
            /// For each id that resolves to a door, Start reads two abbreviations from the door's
            /// type and writes one of them into the instance parameter named by FaceHand. Ids that
            /// are not doors, or that fail at any step, are passed over without stopping the loop.
            /// </summary>
            public void Start(Document doc, ICollection<ElementId> ele)
            {

                // The instance parameter that receives the chosen abbreviation.
                string FaceHand = "PRAVÉ NEBO LEVÉ";
                
                foreach (ElementId id in ele)
                {
                    try
                    {
                        // A non-family element makes this null and the check below skips it; the
                        // empty catch below swallows any failure, so ids are also skipped for any
                        // element whose label parameter is missing.
                        FamilyInstance DoorNWindow = doc.GetElement(id) as FamilyInstance;
                        // Both the Czech and the English category name are accepted.
                        if (DoorNWindow != null && (DoorNWindow.Category.Name == "Dveře" || DoorNWindow.Category.Name == "Doors"))
                        {
                            string DoorsR = string.Empty;
                            string DoorsL = string.Empty;
                            
                            // The abbreviations are type parameters, so they are read from the
                            // element returned by GetTypeId, not from the instance.
                            Element e = doc.GetElement(DoorNWindow.GetTypeId());
                            // Every parameter on the type is scanned. If two parameters share a
                            // matching name, the one met last wins.
                            foreach (Parameter p in e.Parameters)
                            {
                                if (p.Definition.Name == "ZKRATKA DVEŘÍ PRAVÉ")
                                {
                                    DoorsR = p.AsString();
                                }
                                if (p.Definition.Name == "ZKRATKA DVEŘÍ LEVÉ")
                                {
                                    DoorsL = p.AsString();
                                }
                                
                            }
                            
                            // Both abbreviations must be non-empty. If either one is missing, the
                            // instance parameter is left as it was.
                            if (DoorsR != string.Empty && DoorsL != string.Empty)
                            {

                                // The four branches cover every flip combination. The result
                                // depends only on whether the two flags agree. With both flags
                                // false or both true, the left value is written. With
                                // FacingFlipped true and HandFlipped false, or the reverse, the
                                // right value is written.
                                if (!DoorNWindow.FacingFlipped && !DoorNWindow.HandFlipped) DoorNWindow.LookupParameter(FaceHand).Set(DoorsL);
                                else if (DoorNWindow.FacingFlipped && DoorNWindow.HandFlipped) DoorNWindow.LookupParameter(FaceHand).Set(DoorsL);
                                else if (DoorNWindow.FacingFlipped && !DoorNWindow.HandFlipped) DoorNWindow.LookupParameter(FaceHand).Set(DoorsR);
                                else if (!DoorNWindow.FacingFlipped && DoorNWindow.HandFlipped) DoorNWindow.LookupParameter(FaceHand).Set(DoorsR);
                                
                            }

                        }
                    }
                    catch { }
                }

            }

           

        }

    }

    /// <summary>
    /// In manual mode Revit opens no transaction for the command, so any model change made here
    /// would need its own.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    public class Command : Autodesk.Revit.UI.IExternalCommand
    {
        /// <summary>
        /// This is the entry point for every button created in OnStartup. It returns Succeeded
        /// without reading the command data or the selection.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {

            return Autodesk.Revit.UI.Result.Succeeded;
        }

    }
}
