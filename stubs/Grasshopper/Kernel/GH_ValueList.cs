// Stands in for Grasshopper.dll (Grasshopper.Kernel.Special.GH_ValueList): a list of named values of which the
// selected ones are output.
using System.Globalization;
using Grasshopper.Kernel.Types;

namespace Grasshopper.Kernel.Special
{
	public class GH_ValueListItem
	{
		public GH_ValueListItem(string name, string expression)
		{
			Name = name;
			Expression = expression;
		}

		public string Name { get; set; }
		public string Expression { get; set; }
		public bool Selected { get; set; }

		/// <summary>The expression's value: quoted text, a number, a boolean, or else the text itself.</summary>
		public IGH_Goo Value
		{
			get
			{
				var text = Expression?.Trim() ?? "";
				if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"') return new GH_String(text.Substring(1, text.Length - 2));
				if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) return new GH_Number(number);
				if (bool.TryParse(text, out var boolean)) return new GH_Boolean(boolean);
				return new GH_String(text);
			}
		}
	}

	public class GH_ValueList : GH_Param<IGH_Goo>
	{
		public GH_ValueList() : base("Value List", "List", "Provides a list of preset values to choose from", "Params", "Input", GH_ParamAccess.list) { }

		public override Guid ComponentGuid => new("5f1a6a43-4b36-4a3c-9c53-0a1b2c3d4e10");
		public List<GH_ValueListItem> ListItems { get; } = new();

		/// <summary>Outputs the selected items, or the first item when none is selected.</summary>
		internal override void CollectLocalData()
		{
			var selected = ListItems.Where(i => i.Selected).DefaultIfEmpty(ListItems.FirstOrDefault()).Where(i => i != null);
			foreach (var item in selected) m_data.Append(item.Value, new Data.GH_Path(0));
		}
	}
}
