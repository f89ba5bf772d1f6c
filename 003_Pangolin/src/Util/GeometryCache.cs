using NorroRex.ModelObjects.Sections;
using Rhino.Geometry;
using DalraVan.ModelObjects.Sections;
using DalraVan.ModelObjects.Sections.SectionBuilders;
using DalraVan.ModelObjects.Structural;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

namespace Pangolin.Util
{
	/// <summary>
	/// A static class to store already computed properties of certain SCS.Section objects for quick lookup
	/// </summary>
	/// <remarks>
	/// This class maintains an iternal set of object that contains the already computed properties to optimize calculations
	/// </remarks>
	public static class GeometryCache
	{
		/// <summary>
		/// Caches are keyed by Section reference equality unless Section overrides it, and are
		/// unsynchronized static dictionaries, so they are not meant for concurrent use.
		/// </summary>
		private static Dictionary<Section, AreaMassProperties> _areaMassProperties = new();

		private static Dictionary<Section, BoundingBox> _boundingBoxes = new();

		private static Dictionary<string, Section> _taperedSections = new();


		/// <summary>
		/// Gets the AreaMassProperties of a given SCS.Section object
		/// </summary>
		public static AreaMassProperties GetAreaMassProperty(Section section)
		{
			// Computes on first request and reuses the result afterwards until ClearCaches is
			// called.
			if (!_areaMassProperties.ContainsKey(section))
			{
				var sectionType = new DataTypes.SectionType(section);
				var areaMassProperty = sectionType.AreaMassProperties;
				_areaMassProperties.Add(section, areaMassProperty);
				return areaMassProperty;
			}
			return _areaMassProperties[section];
		}

		/// <summary>
		/// Gets the BoundingBox of a given SCS.Section object
		/// </summary>
		public static BoundingBox GetBoundingBox(Section section)
		{
			if (!_boundingBoxes.ContainsKey(section))
			{
				var sectionType = new DataTypes.SectionType(section);
				var boundingBox = sectionType.Boundingbox;
				_boundingBoxes.Add(section, boundingBox);
				return boundingBox;
			}
			return _boundingBoxes[section];
		}

		/// <summary>
		/// Gets the TaperedSection of a TaperedMember object
		/// </summary>
		public static bool TryGetModifiedSectionCached(this TaperedMember tapering, out Section? section, float parameter = 0)
		{
			// The key needs the section macro data; without a macro the method returns false and
			// nothing is cached.
			var sectionMacro = tapering.Beam?.Section?.GetBackRefHoldersWhere<SectionMacro>(DalraVan.ModelObjects.General.eReferenceType.eOwnedBy)
							?.FirstOrDefault();
			var sectionMacroData = sectionMacro?.Data;
			if (sectionMacroData != null)
			{
				// The key is the text of every input that shapes the result, one per line, so
				// equal inputs share one computed section.
				var stringBuilder = new StringBuilder();
				stringBuilder.AppendLine(tapering.StartHeight.ToString())
							 .AppendLine(tapering.EndHeight.ToString())
							 .AppendLine(tapering.DStart.ToString())
							 .AppendLine(tapering.DEnd.ToString())
							 .AppendLine(tapering.Format.ToString())
							 .AppendLine(tapering.EccentricityAdjustment.ToString())
							 .AppendLine(parameter.ToString())
							 .AppendLine(sectionMacro!.SectionMacroCode.ToString());
				foreach (float f in sectionMacroData)
				{
					stringBuilder.AppendLine(f.ToString());
				}

				string hash = stringBuilder.ToString();
				// Failed builds are not stored, so a failing input is retried on every call.
				if (!_taperedSections.TryGetValue(hash, out section))
				{
					var success = SectionBuilder.TryGetModifiedSection(tapering, out section, parameter, true);
					if (success)
					{
						_taperedSections.Add(hash, section);
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return true;
				}
			}
			else
			{
				section = default;
				return false;
			}
		}

		/// <summary>
		/// Resets all internal caches.
		/// </summary>
		public static void ClearCaches()
		{
			_areaMassProperties.Clear();
			_boundingBoxes.Clear();
			_taperedSections.Clear();
		}
	}
}
