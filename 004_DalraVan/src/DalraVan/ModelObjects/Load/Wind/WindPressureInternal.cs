/*
 * Stores a table of internal wind pressure rows as six parallel lists, one per column, which is
 * how they are serialized. WindPressureInternalObjects offers a row-wise view over them: reading
 * it zips the lists into new row objects, and assigning it splits rows back into fresh lists. The
 * table is consistent only while all six lists have the same length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalraVan.ModelObjects.General;
using DalraVan.Serialization.SerializationAtrributes;

namespace DalraVan.ModelObjects.Load.Wind
{
	[CustomSerializedName("WINDPRESS_INT")]
	public class WindPressureInternal : ModelObjectWithName
	{
		/// <summary>
		/// One row of the table. Instances are copies, so changing one after reading does not alter
		/// the stored lists.
		/// </summary>
		public class WindPressureInternalObject
		{
			public int Type { get; set; }
			public double Cpi { get; set; }
			public double Mu { get; set; }
			public double HD { get; set; }
			public double ReferenceCpe { get; set; }
			public double Fraction { get; set; }
		}

		[CustomSerializedName("WINDPRESS_INT_Type")]
		public IList<int> Type { get; set; }

		[CustomSerializedName("WINDPRESS_INT_Cpi")]
		public IList<double> Cpi { get; set; }

		[CustomSerializedName("WINDPRESS_INT_Mu")]
		public IList<double> Mu { get; set; }

		[CustomSerializedName("WINDPRESS_INT_HD")]
		public IList<double> HD { get; set; }

		[CustomSerializedName("WINDPRESS_INT_RefCpe")]
		public IList<double> ReferenceCpe { get; set; }

		[CustomSerializedName("WINDPRESS_INT_Fraction")]
		public IList<double> Fraction { get; set; }

		[CustomSerializedName("WINDPRESS_INT_HasAlternative")]
		public bool HasAlternative { get; set; }

		public IReadOnlyList<WindPressureInternalObject> WindPressureInternalObjects
		{
			// A new list is built on each read. When the column lengths differ, the getter returns
			// null instead of a partial table.
			get => IsValid() ? GetWindPressureInternalEnumerator().ToList() : null;
			set => SetWindPressureInternalObjects(value);
		}

		private IEnumerable<WindPressureInternalObject> GetWindPressureInternalEnumerator()
		{
			using (var muEnumerator = this.Mu.GetEnumerator())
			using (var hdEnumerator = this.HD.GetEnumerator())
			using (var cpiEnumerator = this.Cpi.GetEnumerator())
			using (var typeEnumerator = this.Type.GetEnumerator())
			using (var fractionEnumerator = this.Fraction.GetEnumerator())
			using (var referenceCpeEnumerator = this.ReferenceCpe.GetEnumerator())
			{
				// IsValid has already checked that the lengths are equal, so every MoveNext
				// succeeds the same number of times. The using blocks dispose each enumerator when
				// iteration ends.
				while (typeEnumerator.MoveNext() &&
				       cpiEnumerator.MoveNext() &&
				       muEnumerator.MoveNext() &&
				       hdEnumerator.MoveNext() &&
				       referenceCpeEnumerator.MoveNext() &&
				       fractionEnumerator.MoveNext())
				{
					var element = new WindPressureInternalObject
					{
						Type = typeEnumerator.Current,
						Cpi = cpiEnumerator.Current,
						Mu = muEnumerator.Current,
						HD = hdEnumerator.Current,
						ReferenceCpe = referenceCpeEnumerator.Current,
						Fraction = fractionEnumerator.Current
					};
					yield return element;
				}
			}
		}

		/// <summary>
		/// For example, rows {Type 1, Cpi 0.2} and {Type 2, Cpi -0.3} give Type [1, 2] and Cpi
		/// [0.2, -0.3]. The old lists are replaced rather than cleared, and a null argument makes
		/// Select throw.
		/// </summary>
		private void SetWindPressureInternalObjects(IReadOnlyList<WindPressureInternalObject> objectList)
		{
			Mu = objectList.Select(o => o.Mu).ToList();
			HD = objectList.Select(o => o.HD).ToList();
			Cpi = objectList.Select(o => o.Cpi).ToList();
			Type = objectList.Select(o => o.Type).ToList();
			Fraction = objectList.Select(o => o.Fraction).ToList();
			ReferenceCpe = objectList.Select(o => o.ReferenceCpe).ToList();
		}

		[CustomSerializedName("WINDPRESS_INT_Name")]
		public override string Name { get; set; } = "";

		public WindPressureInternal()
		{
			Type = new List<int>();
			Mu = new List<double>();
			HD = new List<double>();
			Cpi = new List<double>();
			Fraction = new List<double>();
			ReferenceCpe = new List<double>();
		}

		public override bool IsValid()
		{
			return Type.Count == Cpi.Count && 
			       Type.Count == Mu.Count && 
			       Type.Count == HD.Count && 
			       Type.Count == ReferenceCpe.Count && 
			       Type.Count == Fraction.Count;
		}

		public override void Serialize(NorroRex.Serialization.ISerializer serializer)
		=> serializer.Serialize(this);
	}
}
