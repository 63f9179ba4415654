// Stand-ins for the host platform's lifetimes, data flow (properties, collection events) and data pipes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Lifetimes
{
  /// <summary>
  /// A class here, whose Terminate is reachable only from this assembly or through a
  /// LifetimeDefinition; in JetBrains.Lifetimes, Lifetime is a struct.
  /// </summary>
  public class Lifetime
  {
    private readonly List<Action> myTerminationActions = new List<Action>();
    public bool IsAlive { get; private set; } = true;

    public void OnTermination(Action action)
    {
      if (IsAlive) myTerminationActions.Add(action);
      else action();
    }

    internal void Terminate()
    {
      if (!IsAlive) return;
      IsAlive = false;
      for (var i = myTerminationActions.Count - 1; i >= 0; i--) myTerminationActions[i]();
    }
  }

  public class LifetimeDefinition
  {
    public LifetimeDefinition(Lifetime parent = null) => parent?.OnTermination(Terminate);
    public Lifetime Lifetime { get; } = new Lifetime();
    public void Terminate() => Lifetime.Terminate();
  }
}

namespace JetBrains.DataFlow
{
  public interface IProperty<T>
  {
    T Value { get; set; }
    void Advise(Lifetime lifetime, Action<T> handler);
  }

  public class Property<T> : IProperty<T>, Common.Util.DataPipes.IDataController<T>
  {
    private readonly List<Action<T>> myHandlers = new List<Action<T>>();
    private T myValue;

    public Property(T value) => myValue = value;

    public T Value
    {
      get => myValue;
      set
      {
        if (Equals(myValue, value)) return;
        myValue = value;
        foreach (var handler in myHandlers.ToArray()) handler(value);
      }
    }

    public void Advise(Lifetime lifetime, Action<T> handler)
    {
      myHandlers.Add(handler);
      lifetime.OnTermination(() => myHandlers.Remove(handler));
      handler(myValue);
    }

    public void Follow(Lifetime lifetime, Action<T> sink) => Advise(lifetime, sink);
  }

  public interface ICollectionEvents<T> : IEnumerable<T> {}

  public class CollectionEvents<T> : ICollectionEvents<T>
  {
    private readonly List<T> myItems = new List<T>();

    /// <summary>
    /// The name is ignored and no add or remove events are raised; only the per-item removal
    /// callback exists, unlike the platform's collection events.
    /// </summary>
    public CollectionEvents(Lifetime lifetime, string name) => lifetime.OnTermination(myItems.Clear);

    public void Add(Lifetime lifetime, T item, Action<T> onRemove)
    {
      myItems.Add(item);
      lifetime.OnTermination(() =>
      {
        myItems.Remove(item);
        onRemove?.Invoke(item);
      });
    }

    public IEnumerator<T> GetEnumerator() => myItems.ToList().GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
  }
}

namespace JetBrains.Common.Util
{
  public static class DataFlowToDataPipes
  {
    public static DataPipes.IDataProvider<T> ToDataProvider<T>(this IProperty<T> property) => new DataPipes.DataProvider<T>(property.Advise);
  }
}

namespace JetBrains.Common.Util.DataPipes
{
  public interface IDataProvider<T>
  {
    void Follow(Lifetime lifetime, Action<T> sink);
  }

  public interface IDataNotifier<T> : IDataProvider<T> {}

  public interface IDataController<T> : IDataNotifier<T>
  {
    T Value { get; set; }
  }

  public interface IDataSink<T>
  {
    bool IsActive { get; }
    T Value { get; }
  }

  public class DataProvider<T> : IDataProvider<T>
  {
    private readonly Action<Lifetime, Action<T>> myFollow;
    public DataProvider(Action<Lifetime, Action<T>> follow) => myFollow = follow;
    public void Follow(Lifetime lifetime, Action<T> sink) => myFollow(lifetime, sink);
  }

  public class DataSink<T> : IDataSink<T>
  {
    public bool IsActive { get; private set; }
    public T Value { get; private set; }

    public DataSink(Lifetime lifetime, IDataProvider<T> provider) => provider.Follow(lifetime, v =>
    {
      Value = v;
      IsActive = true;
    });
  }

  public static class DataProviders
  {
    public static IDataProvider<T> Null<T>() => new DataProvider<T>((lifetime, sink) => sink(default(T)));
  }

  public static class ConstructorEx
  {
    public static IDataController<T> AsDataController<T>(this T value) => new Property<T>(value);
  }

  public static class DataPipesEx
  {
    public static IDataProvider<TResult> TransformSafe<T, TResult>(this IDataProvider<T> provider, Func<T, TResult> transform, TResult fallback)
      where TResult : class
      => new DataProvider<TResult>((lifetime, sink) => provider.Follow(lifetime, v => sink((v == null ? null : transform(v)) ?? fallback)));

    public static IDataProvider<T> Flatten<T>(this IDataProvider<IDataProvider<T>> provider, bool leavePrevious)
      => new DataProvider<T>((lifetime, sink) =>
      {
        LifetimeDefinition inner = null;
        provider.Follow(lifetime, p =>
        {
          if (leavePrevious) inner?.Terminate();
          inner = new LifetimeDefinition(lifetime);
          p.Follow(inner.Lifetime, sink);
        });
      });

    public static IDataProvider<TResult> SelectSafe<T, TResult>(this IDataProvider<T> provider, Func<T, IDataProvider<TResult>> select)
      => provider.TransformSafe(select, DataProviders.Null<TResult>()).Flatten(true);

    public static IDataSink<T> ToSink<T>(this IDataProvider<T> provider, Lifetime lifetime) => new DataSink<T>(lifetime, provider);

    public static T ValueOrDefault<T>(this IDataSink<T> sink) => sink.IsActive ? sink.Value : default(T);
  }
}
