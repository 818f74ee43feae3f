// Stand-in for the small object-pool framework behind SafeObjectPool: a factory and a stack of free objects.
using System.Collections.Generic;

public interface IPoolAble { void OnRecycled(); }

public interface IObjectFactory<T> { T Create(); }

public class DefaultObjectFactory<T> : IObjectFactory<T> where T : new()
{
    public T Create() { return new T(); }
}

public abstract class ObjectPool<T>
{
    protected IObjectFactory<T> factory;
    protected readonly Stack<T> cacheStack = new Stack<T>();

    public int CurCount { get { return cacheStack.Count; } }

    public virtual T Allocate() { return cacheStack.Count > 0 ? cacheStack.Pop() : factory.Create(); }

    public virtual void Recycle(T obj) { cacheStack.Push(obj); }
}
