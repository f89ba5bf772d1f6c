// Stands in for Grasshopper.dll (Grasshopper.Kernel.Data): the data tree (paths and branches) that parameters hold.
using System.Collections;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Data
{
	public sealed class GH_Path : IComparable<GH_Path>, IEquatable<GH_Path>
	{
		private readonly int[] _indices;

		public GH_Path(params int[] indices) { _indices = indices.Length == 0 ? new[] { 0 } : (int[])indices.Clone(); }

		public int[] Indices => (int[])_indices.Clone();
		public int Length => _indices.Length;

		public int CompareTo(GH_Path other)
		{
			for (int i = 0; i < Math.Min(Length, other.Length); i++)
				if (_indices[i] != other._indices[i]) return _indices[i].CompareTo(other._indices[i]);
			return Length.CompareTo(other.Length);
		}

		public bool Equals(GH_Path other) => other != null && CompareTo(other) == 0;
		public override bool Equals(object obj) => Equals(obj as GH_Path);
		public override int GetHashCode() => _indices.Aggregate(17, (h, i) => h * 31 + i);
		public override string ToString() => "{" + string.Join(";", _indices) + "}";
	}

	public interface IGH_Structure
	{
		int PathCount { get; }
		int DataCount { get; }
		IList<GH_Path> Paths { get; }
		IList get_Branch(GH_Path path);
		IEnumerable<IGH_Goo> AllData(bool skipNulls);
	}

	public class GH_Structure<T> : IGH_Structure, IEnumerable<T> where T : IGH_Goo
	{
		private readonly SortedDictionary<GH_Path, List<T>> _branches = new();

		public int PathCount => _branches.Count;
		public int DataCount => _branches.Values.Sum(b => b.Count);
		public IList<GH_Path> Paths => _branches.Keys.ToList();
		public IList<List<T>> Branches => _branches.Values.ToList();

		public List<T> get_Branch(GH_Path path) => _branches.TryGetValue(path, out var branch) ? branch : null;
		IList IGH_Structure.get_Branch(GH_Path path) => get_Branch(path);

		public List<T> EnsurePath(GH_Path path)
		{
			if (!_branches.TryGetValue(path, out var branch)) _branches[path] = branch = new List<T>();
			return branch;
		}

		public void Append(T data) => Append(data, new GH_Path(0));
		public void Append(T data, GH_Path path) => EnsurePath(path).Add(data);
		public void Clear() => _branches.Clear();

		public List<T> FlattenData() => _branches.Values.SelectMany(b => b).ToList();
		public IEnumerable<T> AllData(bool skipNulls) => FlattenData().Where(d => !skipNulls || d != null);
		IEnumerable<IGH_Goo> IGH_Structure.AllData(bool skipNulls) => AllData(skipNulls).Cast<IGH_Goo>();

		public IEnumerator<T> GetEnumerator() => FlattenData().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public override string ToString() => $"Tree (PathCount={PathCount} DataCount={DataCount})";
	}
}
