namespace Tanagra.DataClad.Providers
{
    /// <summary>
    /// What a configuration, restore or reactivation run does. Spellings of one task are aliases.
    /// </summary>
    public enum RuleTask
    {
        INVALID = 0,
        AddBackup,
        add_set = AddBackup,
        CreateNew,
        EditExisting,
        ConfigurationUpdated,
        RENAME,
        RELINK_VERIFY,
        REPAIR,
        Backup,
        NoBackup,
        Selective,
        Restore,
        RestoreFiles,
        RestoreAndDisable,
        RestoreAndEnable,
        Reactivate,
        Vault,
        VaultRestore,
        RESTORE_UNINSTALLED,
        RESTORE_LIST_ACTIVE,
        RESTORE_LIST_INACTIVE,
        RESTORE_SELECT,
        RESTORE_RECOVERY
    }
}

namespace Tanagra.DataClad.Providers
{
    /// <summary>
    /// Names of providers.
    /// </summary>
    public static class Constants
    {
        public const string PROVIDER_ONLINE = "Gartelix.Server.Providers.BackupOnline";
    }

    public delegate void ProviderEventHandler(object sender, System.EventArgs args);
}
