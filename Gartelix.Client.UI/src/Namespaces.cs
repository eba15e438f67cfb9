// Namespaces that the monitor shell and PlansPanelCtrl import but take nothing from. Another
// assembly sees a namespace only when it holds a type, hence the internal markers.
namespace Gartelix.Client.UI.Account { internal static class AccountNamespace { } }
namespace Gartelix.Client.UI.Space { internal static class SpaceNamespace { } }
namespace Gartelix.Client.UI.Resx { }
