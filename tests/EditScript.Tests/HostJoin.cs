using System;
using Rhino.Commands;
using Rhino.Runtime;
using Xunit;

namespace EditScript.Tests
{
    /// <summary>The plug-in as the host makes it: one instance, the commands run through the host.</summary>
    public static class HostJoin
    {
        private static readonly object m_lock = new object();
        private static EditScriptPlugIn m_plugIn;

        static HostJoin()
        {
            // As the host program does: the VB compiler the syntax trees need is the vbnc beside us.
            Environment.SetEnvironmentVariable("PATH", AppDomain.CurrentDomain.BaseDirectory + System.IO.Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        public static EditScriptPlugIn PlugIn
        {
            get
            {
                lock (m_lock)
                    return m_plugIn ?? (m_plugIn = new EditScriptPlugIn());
            }
        }

        public static Result Run(Command command, RunMode mode)
        {
            return HostSide.RunCommand(command, mode);
        }
    }

    /// <summary>Tests that share the one plug-in and its settings run one after another.</summary>
    [CollectionDefinition("PlugIn", DisableParallelization = true)]
    public class PlugInCollection
    {
    }
}
