/*
 * Pool that installs a DefaultObjectFactory for T and runs each item's OnRecycled hook after the
 * base pool has taken it back.
 */
using UnityEngine;

public class SafeObjectPool<T> : ObjectPool<T> where T : IPoolAble, new()
{
    public SafeObjectPool()
    {
        factory = new DefaultObjectFactory<T>();
    }

    public override void Recycle(T obj)
    {
        base.Recycle(obj);
        obj.OnRecycled();
    }
}  
