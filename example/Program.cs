// Plays Revit's part, on the Revit API stand-in in stubs/, for the jobs that run here: places the
// family instances given on the command line, runs the door updater on them and shuts the add-in down.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace DraraTec.Example
{
    public static class Program
    {
        static void Main(string[] args)
        {
            // Revit reads the manifest, hands its ClientId to the add-in and creates the class it names.
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            XElement addIn = XDocument.Load(Path.Combine(folder, "DraraTec.addin")).Root.Element("AddIn");
            UIControlledApplication application = new UIControlledApplication(new AddInId(new Guid(addIn.Element("ClientId").Value)));
            IExternalApplication app = (IExternalApplication)Activator.CreateInstance(
                Assembly.LoadFrom(Path.Combine(folder, addIn.Element("Assembly").Value)).GetType(addIn.Element("FullClassName").Value));

            // OnStartup loads WPF icons, which can't run here, so its registration is done as it does it.
            IUpdater updater = Register(application.ActiveAddInId);

            Document doc = new Document();
            List<ElementId> ids = new List<ElementId>();
            foreach (string arg in args)
            {
                ids.Add(Place(doc, arg));
            }
            // After the transaction that placed them, Revit hands their ids to the updater as added.
            updater.Execute(new UpdaterData(doc, ids, new List<ElementId>()));
            for (int i = 0; i < args.Length; i++)
            {
                Console.WriteLine(args[i] + " -> " + doc.GetElement(ids[i]).LookupParameter("PRAVÉ NEBO LEVÉ").AsString());
            }

            app.OnShutdown(application);
            Console.WriteLine("updater registered: " + (UpdaterRegistry.IsUpdaterRegistered(updater.GetUpdaterId()) ? "yes" : "no"));
        }

        /// <summary>
        /// Registers the door updater with its triggers as App.OnStartup does.
        /// </summary>
        public static IUpdater Register(AddInId id)
        {
            App.FamilyInstanceUpdater updater = new App.FamilyInstanceUpdater(id);
            UpdaterRegistry.RegisterUpdater(updater, true);
            UpdaterRegistry.SetIsUpdaterOptional(updater.GetUpdaterId(), true);
            ElementClassFilter filter = new ElementClassFilter(typeof(FamilyInstance));
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, Element.GetChangeTypeAny());
            UpdaterRegistry.AddTrigger(updater.GetUpdaterId(), filter, Element.GetChangeTypeElementAddition());
            return updater;
        }

        /// <summary>
        /// Places an instance given as "category;facingFlipped;handFlipped;right;left" with an empty
        /// "PRAVÉ NEBO LEVÉ"; its type holds only the abbreviations that are not empty.
        /// </summary>
        public static ElementId Place(Document doc, string line)
        {
            string[] field = line.Split(';');
            Category category = new Category(field[0]);
            List<Parameter> abbreviations = new List<Parameter>();
            if (field[3] != string.Empty) abbreviations.Add(new Parameter("ZKRATKA DVEŘÍ PRAVÉ", field[3]));
            if (field[4] != string.Empty) abbreviations.Add(new Parameter("ZKRATKA DVEŘÍ LEVÉ", field[4]));
            ElementId typeId = doc.Add(new Element(category, null, abbreviations.ToArray()));
            FamilyInstance instance = new FamilyInstance(category, typeId, new Parameter("PRAVÉ NEBO LEVÉ", string.Empty));
            instance.FacingFlipped = bool.Parse(field[1]);
            instance.HandFlipped = bool.Parse(field[2]);
            return doc.Add(instance);
        }
    }
}
