// Stand-in for the Revit API (Autodesk.Revit.DB), which can't be had here: only the members that
// src/App.cs calls, plus the constructors and Document.Add that the example and tests need to set a
// document up, and IsUpdaterRegistered to read the registry back.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An empty class, so two ids are equal only when they are the same object; in Revit, ElementId
    /// holds an integer value and compares by that value.
    /// </summary>
    public class ElementId
    {
    }

    public class Document
    {
        readonly Dictionary<ElementId, Element> elements = new Dictionary<ElementId, Element>();

        public ElementId Add(Element element)
        {
            ElementId id = new ElementId();
            elements.Add(id, element);
            return id;
        }

        public Element GetElement(ElementId id)
        {
            Element element;
            return elements.TryGetValue(id, out element) ? element : null;
        }
    }

    public class Category
    {
        public Category(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Definition
    {
        public Definition(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class Parameter
    {
        string value;

        public Parameter(string name, string value)
        {
            Definition = new Definition(name);
            this.value = value;
        }

        public Definition Definition { get; }

        public string AsString()
        {
            return value;
        }

        /// <summary>
        /// Returns nothing and stores any string, unlike Revit's Parameter.Set, which returns a
        /// bool.
        /// </summary>
        public void Set(string value)
        {
            this.value = value;
        }
    }

    public class ChangeType
    {
    }

    public class Element
    {
        readonly ElementId typeId;

        public Element(Category category, ElementId typeId, params Parameter[] parameters)
        {
            Category = category;
            this.typeId = typeId;
            Parameters = new List<Parameter>(parameters);
        }

        public Category Category { get; }

        public List<Parameter> Parameters { get; }

        public ElementId GetTypeId()
        {
            return typeId;
        }

        public Parameter LookupParameter(string name)
        {
            return Parameters.Find(p => p.Definition.Name == name);
        }

        public static ChangeType GetChangeTypeAny()
        {
            return new ChangeType();
        }

        public static ChangeType GetChangeTypeElementAddition()
        {
            return new ChangeType();
        }
    }

    public class FamilyInstance : Element
    {
        public FamilyInstance(Category category, ElementId typeId, params Parameter[] parameters)
            : base(category, typeId, parameters)
        {
        }

        /// <summary>
        /// Settable here so tests can flip an instance; in Revit these properties are read-only and
        /// flipping uses flipFacing and flipHand.
        /// </summary>
        public bool FacingFlipped { get; set; }

        public bool HandFlipped { get; set; }
    }

    public class ElementSet
    {
    }

    public class ElementClassFilter
    {
        /// <summary>
        /// Ignores its type, while Revit's filter passes only elements of that class.
        /// </summary>
        public ElementClassFilter(Type type)
        {
        }
    }

    public class AddInId
    {
        public AddInId(Guid guid)
        {
            Guid = guid;
        }

        internal Guid Guid { get; }
    }

    /// <summary>
    /// Equal to any other id made from an equal add-in id and GUID.
    /// </summary>
    public class UpdaterId
    {
        readonly Guid addInGuid;
        readonly Guid updaterGuid;

        public UpdaterId(AddInId addInId, Guid guid)
        {
            addInGuid = addInId.Guid;
            updaterGuid = guid;
        }

        public override bool Equals(object obj)
        {
            UpdaterId other = obj as UpdaterId;
            return other != null && other.addInGuid == addInGuid && other.updaterGuid == updaterGuid;
        }

        public override int GetHashCode()
        {
            return addInGuid.GetHashCode() ^ updaterGuid.GetHashCode();
        }
    }

    public enum ChangePriority
    {
        DoorsOpeningsWindows
    }

    public class UpdaterData
    {
        readonly Document document;
        readonly ICollection<ElementId> added;
        readonly ICollection<ElementId> modified;

        public UpdaterData(Document document, ICollection<ElementId> added, ICollection<ElementId> modified)
        {
            this.document = document;
            this.added = added;
            this.modified = modified;
        }

        public Document GetDocument()
        {
            return document;
        }

        public ICollection<ElementId> GetAddedElementIds()
        {
            return added;
        }

        public ICollection<ElementId> GetModifiedElementIds()
        {
            return modified;
        }
    }

    public interface IUpdater
    {
        void Execute(UpdaterData data);
        string GetAdditionalInformation();
        ChangePriority GetChangePriority();
        UpdaterId GetUpdaterId();
        string GetUpdaterName();
    }

    /// <summary>
    /// The registered updaters, each with its optional flag and its triggers.
    /// </summary>
    public static class UpdaterRegistry
    {
        static readonly Dictionary<UpdaterId, bool> optional = new Dictionary<UpdaterId, bool>();
        /// <summary>
        /// Triggers are only stored; nothing in this stub runs an updater when elements change,
        /// whereas Revit runs it after a triggering transaction.
        /// </summary>
        static readonly Dictionary<UpdaterId, List<KeyValuePair<ElementClassFilter, ChangeType>>> triggers =
            new Dictionary<UpdaterId, List<KeyValuePair<ElementClassFilter, ChangeType>>>();

        public static void RegisterUpdater(IUpdater updater, bool isOptional)
        {
            optional.Add(updater.GetUpdaterId(), isOptional);
            triggers.Add(updater.GetUpdaterId(), new List<KeyValuePair<ElementClassFilter, ChangeType>>());
        }

        public static void SetIsUpdaterOptional(UpdaterId id, bool isOptional)
        {
            optional[id] = isOptional;
        }

        public static void AddTrigger(UpdaterId id, ElementClassFilter filter, ChangeType change)
        {
            triggers[id].Add(new KeyValuePair<ElementClassFilter, ChangeType>(filter, change));
        }

        public static void UnregisterUpdater(UpdaterId id)
        {
            optional.Remove(id);
            triggers.Remove(id);
        }

        public static bool IsUpdaterRegistered(UpdaterId id)
        {
            return optional.ContainsKey(id);
        }
    }
}
