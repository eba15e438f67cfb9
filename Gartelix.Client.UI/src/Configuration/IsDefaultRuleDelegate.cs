namespace Gartelix.Client.UI.Configuration
{
	/// <summary>
	/// Define the method to invoke to determine if the rule is a default rule.
	/// </summary>
	public delegate bool IsDefaultRuleDelegate( string rowId );
}
