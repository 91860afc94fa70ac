/*
 * Tests the door updater by calling its Execute directly on documents built with Program.Place,
 * and checks that App.OnShutdown removes a registration made by Program.Register. Each test makes
 * its own Document, so element ids never cross between tests. UpdaterRegistry is static, though,
 * so a registration made in one test stays visible to others in the same process.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DraraTec.Example;
using Xunit;

namespace DraraTec.Tests
{
    public class AppTests
    {
        /// <summary>
        /// An empty list shared by the tests, passed as the added or the modified ids when a call
        /// has none.
        /// </summary>
        static readonly List<ElementId> None = new List<ElementId>();

        static void Execute(Document doc, List<ElementId> added, List<ElementId> modified)
        {
            // Execute is called without registering the updater, and each call builds a fresh
            // updater under a new add-in GUID.
            new App.FamilyInstanceUpdater(new AddInId(Guid.NewGuid())).Execute(new UpdaterData(doc, added, modified));
        }

        static string Label(Document doc, ElementId id)
        {
            return doc.GetElement(id).LookupParameter("PRAVÉ NEBO LEVÉ").AsString();
        }

        [Fact]
        public void AddedDoorGetsLeftAbbreviationForNoOrBothFlipsAndRightForOneFlip()
        {
            Document doc = new Document();
            string[] lines = { "Dveře;false;false;P;L", "Dveře;true;true;P;L", "Dveře;true;false;P;L", "Dveře;false;true;P;L", "Doors;true;false;P;L" };
            List<ElementId> ids = lines.Select(line => Program.Place(doc, line)).ToList();
            Execute(doc, ids, None);
            // The expected labels follow the flips: false/false and true/true give the left
            // abbreviation L, and one flip alone gives the right abbreviation P. The last line
            // shows that the category name "Doors" is labelled just like "Dveře".
            Assert.Equal(new[] { "L", "L", "P", "P", "P" }, ids.Select(id => Label(doc, id)));
        }

        [Fact]
        public void ModifiedDoorIsRelabelledAfterItsFlipChanges()
        {
            Document doc = new Document();
            ElementId door = Program.Place(doc, "Dveře;false;false;P;L");
            Execute(doc, new List<ElementId> { door }, None);
            ((FamilyInstance)doc.GetElement(door)).HandFlipped = true;
            Execute(doc, None, new List<ElementId> { door });
            Assert.Equal("P", Label(doc, door));
        }

        [Fact]
        public void OtherCategoryIncompleteTypeAndNonFamilyElementAreSkippedAndTheNextDoorStillLabelled()
        {
            Document doc = new Document();
            ElementId window = Program.Place(doc, "Okna;false;false;P;L");
            // The left field is empty, so this type holds only the right abbreviation.
            ElementId noLeft = Program.Place(doc, "Dveře;true;false;P;");
            ElementId door = Program.Place(doc, "Dveře;false;false;P;L");
            // The type is a plain Element, not a FamilyInstance, so it is passed as an added id
            // that must be skipped without stopping the loop.
            ElementId doorType = doc.GetElement(door).GetTypeId();
            Execute(doc, new List<ElementId> { window, noLeft, doorType, door }, None);
            // Skipped elements keep the empty label that Place gave them.
            Assert.Equal(new[] { "", "", "L" }, new[] { Label(doc, window), Label(doc, noLeft), Label(doc, door) });
        }

        [Fact]
        public void ShutdownUnregistersTheUpdaterRegisteredAtStartup()
        {
            UIControlledApplication application = new UIControlledApplication(new AddInId(Guid.NewGuid()));
            UpdaterId id = Program.Register(application.ActiveAddInId).GetUpdaterId();
            Assert.True(UpdaterRegistry.IsUpdaterRegistered(id));
            // This App instance is not the one that registered the updater, so the test shows that
            // shutdown finds the updater by its id.
            new App().OnShutdown(application);
            Assert.False(UpdaterRegistry.IsUpdaterRegistered(id));
        }
    }
}
