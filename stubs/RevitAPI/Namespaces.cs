// Stand-in for the Revit API, which can't be had here: the attributes that src/App.cs names, and
// one empty type in each other namespace that it imports, so that the namespace exists.
using System;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
        }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    public class Placeholder
    {
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public class Placeholder
    {
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class Placeholder
    {
    }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Placeholder
    {
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class Placeholder
    {
    }
}

namespace Autodesk.Revit.UI.Selection
{
    public class Placeholder
    {
    }
}
