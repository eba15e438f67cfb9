/*
 * Product name strings for drive models. They must match character for character, including the
 * spacing, which varies: "FreeAgent Go" has a space, while "FreeAgentDesktop" has none. Each fits
 * the 16-character product limit in ArrayConstants, and FREE_AGENT_GO_SMALL uses all 16.
 */
namespace Gartelix.Dashboard.Remote.Domain_Model
{
    public static class ProductIDNames
    {
        public const string FREE_AGENT_GO_SMALL = "FreeAgentGoSmall";
        public const string FREE_AGENT_GO = "FreeAgent Go";
        public const string FREE_AGENT_DESKTOP = "FreeAgentDesktop";     
        public const string FREE_AGENT_PRO = "FreeAgent Pro";
        public const string FREE_AGENT_PRO_FW4 = "FreeAgentPro FW4";
        public const string FREE_AGENT_XT = "FreeAgent XT";
        public const string DESKTOP = "Desktop";
        public const string FREE_AGENT_GO_FLEX = "FreeAgent GoFlex";
        public const string FA_GO_FLEX_DESK = "FA GoFlex Desk";
        public const string FA_GO_FLEX_PRO = "FA GoFlex Pro";
    }
}
