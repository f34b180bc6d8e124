namespace Vellalia.eSankey.Plugin.Contract.UserInterface.Actions
{
    /// <summary>
    /// One named value of an ActionParameterContainer. The value may be null.
    /// </summary>
    public class ActionParameter
    {
        public ActionParameter(string key, object value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }

        public object Value { get; }
    }
}
