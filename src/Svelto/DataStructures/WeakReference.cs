namespace Svelto.DataStructures
{
    /// <summary>
    /// A typed weak reference: it lets its target be collected. Each one is a key of its own,
    /// whatever it points at.
    /// </summary>
    public class WeakReference<T> where T : class
    {
        public WeakReference(T target)
        {
            _reference = new System.WeakReference(target);
        }

        public bool IsValid
        {
            get { return _reference.IsAlive; }
        }

        public T Target
        {
            get { return (T)_reference.Target; }
        }

        readonly System.WeakReference _reference;
    }
}
