namespace Ixvivex.UI.WinForms
{
    /// <summary>
    /// Represents the condition to listen to a key down event.
    /// </summary>
    public class KeyFilterCondition : IKeyFilterCondition
    {
        /// <summary>
        /// For Window messages (WM)
        /// </summary>
        public const int WmKeyDown = 0x100;

        public const int WmKeyUp = 257;
        public const int WmContexMenu = 123;
        /// <summary>
        /// Equal to int.MinValue, the same value as AllKeys.
        /// </summary>
        public const int WmAll = -2147483648;

        /// <summary>
        /// Used to identify a generic key and not a particular one.
        /// </summary>
        public const int AllKeys = -2147483648;

        private int m_Message;
        private int m_Key;

        /// <summary>
        /// Both values are stored as given, without checks. Pass AllKeys as the key to stand for
        /// any key.
        /// </summary>
        public KeyFilterCondition(int message, int key)
        {
            m_Message = message;
            m_Key = key;
        }

        public int Message
        {
            get { return m_Message; }
        }

        public int Key
        {
            get { return m_Key; }
        }
    }
}
