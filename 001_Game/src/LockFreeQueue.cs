/*
 * Fixed-capacity ring buffer whose head and tail counters only increase. Each counter is taken
 * modulo capacity to pick a slot, and tail minus head is the item count. Enqueue sleeps 1 ms at a
 * time until there is room, and Dequeue returns default(T) when the buffer is empty.
 */
using System.Threading;

public class LockFreeQueue<T>
{
    public int head;
    public int tail;
    public T[] items;
    private int capacity;

    public int Count
    {
        get { return tail - head; }
    }

    public LockFreeQueue() : this(64)
    {

    }

    public LockFreeQueue(int count)
    {
        items = new T[count];
        tail = head = 0;
        capacity = count;
    }

    public bool IsEmpty()
    {
        return head == tail;
    }

    public void Clear()
    {
        head = tail = 0;
    }

    private bool IsFull()
    {
        return (tail - head) >= capacity;
    }

    //队列尾添加元素
    public void Enqueue(T item)
    {
        while (IsFull())
        {
            Thread.Sleep(1);
        }

        // With capacity 64, a tail of 65 writes slot 1.
        int tailIndex = tail % capacity;
        items[tailIndex] = item;
        tail++;
    }

    //返回并删除队列中的某个元素
    public T Dequeue()
    {
        if (IsEmpty())
        {
            return default(T);
        }
        int headIndex = head % capacity;
        T item = items[headIndex];
        head++;
        return item;
    }
}
