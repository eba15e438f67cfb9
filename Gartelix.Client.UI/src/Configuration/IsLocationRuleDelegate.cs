namespace Gartelix.Client.UI.Configuration
{
	/// <summary>
	/// Define the method to invoke to determine if the rule is a location rule.
	/// </summary>
	public delegate bool IsLocationRuleDelegate( string rowId );
}
