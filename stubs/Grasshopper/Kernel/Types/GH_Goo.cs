// Stands in for Grasshopper.dll (Grasshopper.Kernel.Types): the goo wrappers that carry data through parameters,
// with their casts (CastFrom/CastTo) and their saving (Write/Read).
using GH_IO;
using GH_IO.Serialization;
using Rhino.Geometry;

namespace Grasshopper.Kernel.Types
{
	public interface IGH_Goo : GH_ISerializable
	{
		bool IsValid { get; }
		string TypeName { get; }
		string TypeDescription { get; }
		IGH_Goo Duplicate();
		bool CastFrom(object source);
		bool CastTo<T>(out T target);
		object ScriptVariable();
		string ToString();
	}

	public interface IGH_GeometricGoo : IGH_Goo
	{
		BoundingBox Boundingbox { get; }
	}

	/// <summary>Shared base of GH_Goo&lt;T&gt;: it carries the out-form of CastTo, which C# cannot declare beside the
	/// overridable ref-form in one class.</summary>
	public abstract class GH_GooBase : IGH_Goo
	{
		public bool CastTo<Q>(out Q target)
		{
			target = default;
			return CastToRef(ref target);
		}

		private protected abstract bool CastToRef<Q>(ref Q target);

		/// <summary>The ref-form of CastTo, seeing the target's current value (used by the data access).</summary>
		internal bool CastToExisting<Q>(ref Q target) => CastToRef(ref target);

		public abstract bool IsValid { get; }
		public abstract string TypeName { get; }
		public abstract string TypeDescription { get; }
		public abstract IGH_Goo Duplicate();
		public abstract bool CastFrom(object source);
		public abstract object ScriptVariable();
		public abstract override string ToString();
		public virtual bool Write(GH_IWriter writer) => true;
		public virtual bool Read(GH_IReader reader) => true;
	}

	public abstract class GH_Goo<T> : GH_GooBase
	{
		protected T m_value;

		protected GH_Goo() { }
		protected GH_Goo(T internal_data) { m_value = internal_data; }
		protected GH_Goo(GH_Goo<T> other) { m_value = other.m_value; }

		public virtual T Value
		{
			get => m_value;
			set => m_value = value;
		}

		/// <summary>Takes a T, or anything GH_Convert turns into a T (goo is unwrapped first).</summary>
		public override bool CastFrom(object source)
		{
			if (!GH_Convert.TryConvert(source, typeof(T), out var result)) return false;
			Value = (T)result;
			return true;
		}

		/// <summary>Gives the value itself when it is a Q, a new goo Q that takes the value, or the value converted to Q.</summary>
		public virtual bool CastTo<Q>(ref Q target)
		{
			if (Value is Q same)
			{
				target = same;
				return true;
			}
			if (typeof(IGH_Goo).IsAssignableFrom(typeof(Q)) && !typeof(Q).IsAbstract && typeof(Q).GetConstructor(Type.EmptyTypes) != null)
			{
				var goo = (IGH_Goo)Activator.CreateInstance(typeof(Q));
				if (goo.CastFrom(Value))
				{
					target = (Q)goo;
					return true;
				}
				return false;
			}
			if (!GH_Convert.TryConvert(Value, typeof(Q), out var result)) return false;
			target = (Q)result;
			return true;
		}

		private protected sealed override bool CastToRef<Q>(ref Q target) => CastTo(ref target);

		public override object ScriptVariable() => Value;
	}

	/// <summary>Goo that holds geometry: it has a bounding box and previews (drawing nothing).</summary>
	public abstract class GH_GeometricGoo<T> : GH_Goo<T>, IGH_GeometricGoo, IGH_PreviewData
	{
		protected GH_GeometricGoo() { }
		protected GH_GeometricGoo(T internal_data) : base(internal_data) { }

		public abstract BoundingBox Boundingbox { get; }
		public BoundingBox ClippingBox => Boundingbox;
		public void DrawViewportWires(GH_PreviewWireArgs args) { }
		public void DrawViewportMeshes(GH_PreviewMeshArgs args) { }
	}
}
