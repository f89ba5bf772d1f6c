using Xunit.Abstractions;
using Xunit.Sdk;

[assembly: Xunit.TestFramework("Pangolin.Tests.LoadPluginFirst", "Pangolin.Tests")]

namespace Pangolin.Tests
{
    /// <summary>
    /// The serializers scan every loaded assembly that references DalraVan, this one included, and its types name
    /// plug-in types, which the runtime finds only once the component server has loaded Pangolin.gha. So the plug-in is
    /// loaded before any test runs, whichever test comes first.
    /// </summary>
    public class LoadPluginFirst : XunitTestFramework
    {
        public LoadPluginFirst(IMessageSink messageSink) : base(messageSink) => PluginHost.Load();
    }
}
