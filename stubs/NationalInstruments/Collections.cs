// Stand-in for the Measurement Studio graph types used by this program, drawing through ZedGraph.
namespace NationalInstruments.UI
{
	using System;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>An ordered list of graph parts; adding or removing tells the owning graph.</summary>
	public abstract class GraphItemCollection<T> : IEnumerable<T> where T : class
	{
		private readonly List<T> items = new List<T>();
		private readonly Action<T> added;
		private readonly Action<T> removed;

		internal GraphItemCollection(Action<T> added, Action<T> removed)
		{
			this.added = added;
			this.removed = removed;
		}

		/// <summary>Number of items.</summary>
		public int Count
		{
			get { return items.Count; }
		}

		/// <summary>The item at index.</summary>
		public T this[int index]
		{
			get { return items[index]; }
		}

		/// <summary>Appends an item.</summary>
		public void Add(T item)
		{
			items.Add(item);
			added(item);
		}

		/// <summary>Appends items in order.</summary>
		public void AddRange(T[] itemsToAdd)
		{
			foreach (T item in itemsToAdd)
			{
				Add(item);
			}
		}

		internal bool Remove(T item)
		{
			if (!items.Remove(item))
			{
				return false;
			}
			removed(item);
			return true;
		}

		/// <summary>Enumerates the items.</summary>
		public IEnumerator<T> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		internal T[] ToArray()
		{
			return items.ToArray();
		}
	}

	/// <summary>The plots of a ScatterGraph.</summary>
	public sealed class ScatterPlotCollection : GraphItemCollection<ScatterPlot>
	{
		internal ScatterPlotCollection(Action<ScatterPlot> added, Action<ScatterPlot> removed) : base(added, removed)
		{
		}
	}

	/// <summary>The x axes of a graph.</summary>
	public sealed class XAxisCollection : GraphItemCollection<XAxis>
	{
		internal XAxisCollection(Action<XAxis> added, Action<XAxis> removed) : base(added, removed)
		{
		}
	}

	/// <summary>The y axes of a graph.</summary>
	public sealed class YAxisCollection : GraphItemCollection<YAxis>
	{
		internal YAxisCollection(Action<YAxis> added, Action<YAxis> removed) : base(added, removed)
		{
		}
	}

	/// <summary>The annotations of a graph.</summary>
	public sealed class XYAnnotationCollection : GraphItemCollection<XYAnnotation>
	{
		internal XYAnnotationCollection(Action<XYAnnotation> added, Action<XYAnnotation> removed) : base(added, removed)
		{
		}
	}
}
