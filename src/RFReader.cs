using System.Collections.Generic;
using UniLib;

/// <summary>
/// Thread-safe FIFO of card ID strings; every access goes through the inherited Lock/Unlock pair.
/// </summary>
public class RFReader : SharedObject
{
    private Queue<string> _queue;
    public RFReader() 
        : base()
    {
        _queue = new Queue<string>();
    }
    ~RFReader()
    {

    }
    public void Enqueue(string item)
    {
        Lock();
        _queue.Enqueue(item);
        Unlock();
    }
    public string Dequeue()
    {
        // An empty queue yields an empty string rather than null, so callers test for "" to mean
        // no card.
        string item = "";
        Lock();
        if (_queue.Count > 0)
        {
            item = _queue.Dequeue();
        }
        Unlock();
        return item;
    }
}
