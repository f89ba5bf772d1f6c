using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace Pangolin.Parameters.EnumParameters
{
    /// <summary>
    /// Generic string parameter whose value is chosen from the named values of an enum type.
    /// The values are offered as checkable items in the parameter's context menu.
    /// </summary>
    /// <typeparam name="E">The enum type whose values are offered.</typeparam>
    public class EnumParam<E> : Param_String where E : Enum
    {
        /// <summary>
        /// The default is stored as persistent text, so an unconnected input still yields the enum
        /// name as a string.
        /// </summary>
        public EnumParam(E defaultValue)
        {
            // The default is kept separately from the persistent data, so it stays available even
            // after the user picks another value from the menu.
            DefaultValue = defaultValue;
            
            // The value is stored as the result of ToString, which for an enum is its name. For a
            // flags enum, a combined value becomes a comma-separated list of names.
            this.SetPersistentData(defaultValue.ToString());

            // Set the specific enum variables
            foreach (var input in Enum.GetValues(typeof(E)))
            {
                // Every declared value is listed, including aliases. Two names with the same
                // underlying number produce two menu entries, but ToString gives both the same
                // label.
                NamedValues.Add((E)input);
            }
        }

        /// <summary>
        /// This property is only read here and has no setter logic, so assigning it does not change
        /// the persistent data.
        /// </summary>
        public E DefaultValue { get; set; }
        /// <summary>
        /// The values are kept as the base Enum type so the menu can handle them without knowing E.
        /// </summary>
        public List<Enum> NamedValues { get; private set; } = new List<Enum>();

        /// <summary>
        /// Gets the GUID string representation of a component classification.
        /// </summary>
        public override Guid ComponentGuid => new Guid("69aa4179-d676-4d4b-9288-29bb79a4edb4");

        /// <summary>
        /// The menu is rebuilt every time it opens, so the checkmark always reflects the current
        /// persistent data.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The base items come first, and the enum choices follow after a separator.
            base.AppendAdditionalMenuItems(menu);

            GH_DocumentObject.Menu_AppendSeparator(menu);

            foreach (Enum item in NamedValues)
            {
                // The lambda captures the loop variable. C# foreach gives each iteration its own
                // variable, so each menu item sets its own value.
                ToolStripMenuItem tsMenuItem = new ToolStripMenuItem(item.ToString(), null, (_senderObject, _eventArguments) =>
                {
                    // Clearing first guarantees that exactly one value remains after a choice is
                    // made.
                    this.Script_ClearPersistentData();
                    // The choice is stored as the enum name in a GH_String, matching the format
                    // the constructor stores.
                    this.SetPersistentData(new[] { new GH_String(item.ToString()) }.AsEnumerable());
                    // Expiring at top level makes the new value flow downstream right away.
                    this.ExpireSolutionTopLevel(true);
                });
                // The checkmark is only shown when there is exactly one persistent value. With
                // none, or with several, nothing is checked.
                if (this.PersistentDataCount == 1)
                    if (this.PersistentData.First<GH_String>()?.Value == item?.ToString())
                        tsMenuItem.Checked = true;
                // The menu items are added in the order the enum values were collected.
                menu.Items.Add((ToolStripItem)tsMenuItem);
            }
        }
    }
}
