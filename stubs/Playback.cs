// Stand-in for the UI test framework's playback entry point: only the technology managers that
// the plug-in asks for. The real framework is not on this machine.
using System.Collections.Generic;
using Microsoft.VisualStudio.TestTools.UITest.Extension;

namespace Microsoft.VisualStudio.TestTools.UITesting
{
    public static class Playback
    {
        static Dictionary<string, UITechnologyManager> managers = new Dictionary<string, UITechnologyManager>
        {
            { "UIA", new UITechnologyManager() },
            { "MSAA", new UITechnologyManager() }
        };

        /// <summary>
        /// The manager of that name, or null for a technology that is not loaded.
        /// </summary>
        public static UITechnologyManager GetCoreTechnologyManager(string technologyName)
        {
            UITechnologyManager manager;
            managers.TryGetValue(technologyName, out manager);
            return manager;
        }
    }
}
