// Namespaces that the parts import without using a type of them yet; each needs a type to exist.

namespace Tanagra.DataClad.Events
{
    /// <summary>Marks the namespace of the engine's events.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Tanagra.DataClad.Constants
{
    /// <summary>Marks the namespace of the engine's constants.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Tanagra.DataClad.Interfaces
{
    /// <summary>Marks the namespace of the engine's interfaces.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Tanagra.DataClad.DataAccess.Database
{
    /// <summary>Marks the namespace of the store databases.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Tanagra.DataClad.DataAccess.DataSets
{
    /// <summary>Marks the namespace of the data sets.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Tanagra.DataClad.DataController
{
    /// <summary>Marks the namespace of the data controller.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Tanagra.DataClad.BackupDecisionFactors
{
    /// <summary>Marks the namespace of the backup decision factors.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Tanagra.DataClad.Operations.Registration
{
    /// <summary>Marks the namespace of the registration operations.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Tanagra.BMU.CustomControls
{
    /// <summary>Marks the namespace of the custom controls.</summary>
    internal static class NamespaceDoc
    {
    }
}

namespace Tanagra.Gartelix.Databases.VistawebBackupForSBS.Engine
{
    /// <summary>Marks the namespace of the server backup engine's databases.</summary>
    internal static class NamespaceDoc
    {
    }
}
