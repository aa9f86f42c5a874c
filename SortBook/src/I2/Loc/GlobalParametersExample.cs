/*
 * Supplies fixed values for the global parameters WINNER and NUM PLAYERS to localized strings, and
 * null for every other name.
 */
namespace I2.Loc
{
	// Example on how to Register Global Parameters based on your userdata.
	// 1) Create a Prefab with this component
	// 2) Add this prefab to the GameManager and make sure it is registered before the parameters are used in any localized string.
	// 3) Use <<CODE:WINNER>> , <<CODE:NUM PLAYERS>>... in your Localized Strings
	public class GlobalParametersExample : RegisterGlobalParameters
	{
		public override string GetParameterValue( string ParamName )
		{
			// Matching uses ==, so parameter names are case-sensitive.
			if (ParamName == "WINNER")
				return "Morgan";
			
			if (ParamName == "NUM PLAYERS")
				return 5.ToString();
			
			return null;
		}
	}
}
