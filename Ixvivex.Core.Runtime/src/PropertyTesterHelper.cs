/*
 * Converts an expected-value argument to a bool, accepting a bool or a string that bool.TryParse
 * accepts, and throws for anything else.
 */
using System;


namespace Ixvivex.Core.Runtime {
    public static class PropertyTesterHelper {

        public static bool GetExpectedValueParameterAsBool( this object expectedValue ) {

            bool expected = false;
            bool checkedExpectedValue = false;

            if ( expectedValue is bool ) {
                expected = (bool)expectedValue;
                checkedExpectedValue = true;
            }

            if ( !checkedExpectedValue && expectedValue is string ) {
                // bool.TryParse ignores case and surrounding white space, so " TRUE " is accepted;
                // any other text gives an ArgumentException.
                if ( !bool.TryParse( (string)expectedValue, out expected ) ) {
                    throw new ArgumentException( string.Format( "Allowed values are 'true' or 'false', but was: '{0}'.", expectedValue ), "expectedValue" );
                }
                checkedExpectedValue = true;
            }

            if ( !checkedExpectedValue ) {
                var message = string.Format( "Argument 'expectedValue' must be of type bool or string ('true' or 'false'), but was: {0}.", expectedValue.GetType() );
                throw new NotSupportedException( message );
            }

            return expected;
        }
    }
}
