/*
 * Supplies values for the WINNER and NUM PLAYERS global parameters and returns null for any other
 * name.
 */
using UnityEngine;

namespace I2.Loc
{
    public class GlobalParametersExample : RegisterGlobalParameters
    {
		public override string GetParameterValue (string ParamName)
		{
			if (ParamName=="WINNER")
				return "Morgan";

			if (ParamName=="NUM PLAYERS")
				return 5.ToString();

			return null;
		}
    }
}
