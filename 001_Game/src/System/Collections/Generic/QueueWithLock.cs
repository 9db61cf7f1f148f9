/*
 * Wraps Queue<T> so each call holds a lock on the wrapper. Each call is atomic on its own, but
 * reading Count and then calling Dequeue take two separate locks, so another thread can empty the
 * queue in between. Dequeue and Peek on an empty queue throw InvalidOperationException.
 */
using System.Collections.Generic;


namespace System.Collections.Generic
{
    public class QueueWithLock<T>
    {
        Queue<T> queue;

        public QueueWithLock() { queue = new Queue<T>(); }
        public QueueWithLock(int size) { queue = new Queue<T>(size); }

        public int Count { get { lock (this) { return queue.Count; } } }
        public void Enqueue(T value) { lock (this) { queue.Enqueue(value); } }
        public T Dequeue() { lock (this) { return queue.Dequeue(); } }
        public T Peek() { lock (this) { return queue.Peek(); } }
        public void TrimExcess() { lock (this) { queue.TrimExcess(); } }
        public void Clear() { lock (this) { queue.Clear(); } }
    }
}
