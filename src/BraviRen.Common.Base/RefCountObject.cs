/*
 * Pairs an object with a counter that callers raise and lower; the count is only recorded, with no
 * bounds check and no action at zero.
 */
namespace BraviRen.Common.Base
{
    public class RefCountObject<T>
    {
        private T _RefObject;
        private long _RefCount = 0;

        public RefCountObject(T refObject)
        {
            _RefObject = refObject;
        }

        public T RefObject { get { return _RefObject; } }
        public long RefCount { get { return _RefCount; } }

        public void IncreaseRefCount()
        {
            _RefCount++;
        }

        public void DecreaseRefCount()
        {
            _RefCount--;
        }
    }
}
