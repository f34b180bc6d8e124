// Stand-in for Equin.ApplicationFramework.ObjectView<T>: the view row that wraps one list item.
namespace Equin.ApplicationFramework
{
    /// <summary>
    /// Wraps one item of a list view.
    /// </summary>
    public class ObjectView<T>
    {
        private readonly T m_Object;

        public ObjectView(T @object)
        {
            m_Object = @object;
        }

        /// <summary>
        /// The wrapped item.
        /// </summary>
        public T Object
        {
            get { return m_Object; }
        }
    }
}
