/*
 * Gives Grasshopper the plugin's identity: its name, icon, description, author details, a fixed
 * Id, and a version string built from the assembly version.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;

namespace Pangolin;

public class GrasshopperComponentsInfo : GH_AssemblyInfo
{
	private  string GetVersionString()
	{
		Version version = typeof(GrasshopperComponentsInfo)?.Assembly.GetName()?.Version ?? new("0.0.0");
		var versionString = version.Major.ToString() + "." + version.Minor.ToString() + "." + version.Build.ToString();
		return versionString;
	}

	
	public override string Version => GetVersionString();

	public override string Name => "Pangolin";

	public override Bitmap Icon => Properties.Resources.pangolinicon;

	public override string Description => "Create NorroRex model objects for structural analysis";

	public override Guid Id => new("d21658fe-af47-4fde-b59d-de694a49ea93");

	public override string AuthorName => "Example Engineering Co.";

	public override string AuthorContact => "support@example-engineering.example";
}
