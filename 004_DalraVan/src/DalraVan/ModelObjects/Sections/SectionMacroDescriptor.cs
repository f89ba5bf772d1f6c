/*
 * Builds, once per process, a lookup from SectionMacroCode to a MacroDesc for every type marked
 * with MacroAttribute. The lazily created singleton scans the assemblies loaded in the current
 * AppDomain at first access. It keeps those that are the ModelObject assembly or reference it, and
 * fills the static dictionary exposed as Macros.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NorroRex.ModelObjects.Sections;
using DalraVan.ModelObjects.General;

namespace DalraVan.ModelObjects.Sections
{
    public class SectionMacroDescriptor
    {
        private static SectionMacroDescriptor _instance;

        public static SectionMacroDescriptor Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The second null test stops a thread that waited on the lock from building
                    // another instance and scanning again into the same static dictionary.
                    lock (InstanceLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new SectionMacroDescriptor();
                        }
                    }
                }

                return _instance;
            }
        }
        private static readonly Object InstanceLock = new();
        private static Dictionary<SectionMacroCode, MacroDesc> _macros { get; } = new();
        public IReadOnlyDictionary<SectionMacroCode, MacroDesc> Macros => _macros;
        private SectionMacroDescriptor()
        {
            {
                string definedIn = typeof(ModelObject).Assembly.GetName().Name;
                // Only assemblies already loaded when Instance is first read are scanned;
                // assemblies loaded later are never added.
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    if (
                        assembly.GetName().Name == definedIn || assembly.GetReferencedAssemblies().
                        Any(x => x.Name == definedIn)
                    )                    {
                        foreach (Type type in assembly.GetTypes())
                        {
                            MacroAttribute? cs_attr = Attribute.GetCustomAttribute(type, typeof(MacroAttribute)) as MacroAttribute;
                            if (cs_attr is not null)
                            {
                                MacroDesc macroDesc = new MacroDesc(type, cs_attr);
                                // Add throws if two types carry the same SectionMacroCode, which
                                // makes the constructor, and so Instance, fail.
                                _macros.Add(cs_attr.SectionMacroCode, macroDesc);

                            }
                        }
                    }
            }
        }
    }
}
