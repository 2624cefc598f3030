using System.Collections.Generic;
using System;

namespace Syntax
{
    /// <summary>
    /// Container object that carries all processing messages.
    /// </summary>
    sealed class XMLLog
    {
        /// <summary>Adds a new log entry.</summary>
        /// <param name="source">the object adding the entry.</param>
        /// <param name="text">string message.</param>
        /// <param name="type">message level.</param>
        public void AddEntry(string source, string text, XMLLogEntryType type)
        {
            m_Entries.Add(new XMLLogEntry(source, text, type));
        }

        /// <summary>All entries captured in this log.</summary>
        public List<XMLLogEntry> Entries { get { return m_Entries; } }

        /// <summary>Returns the number of objects in the log container.</summary>
        public int Count { get { return m_Entries.Count; } }

        /// <summary>Returns the number of entries in the log that are of "Message" entry type.</summary>
        public int MessageCount
        {
            get
            {
                int rc = 0;
                foreach (XMLLogEntry entry in m_Entries)
                    if (entry.Type == XMLLogEntryType.Message) rc++;
                return rc;
            }
        }

        /// <summary>Returns the number of entries in the log that are of "Warning" entry type.</summary>
        public int WarningCount
        {
            get
            {
                int rc = 0;
                foreach (XMLLogEntry entry in m_Entries)
                    if (entry.Type == XMLLogEntryType.Warning) rc++;
                return rc;
            }
        }

        /// <summary>Returns the number of entries in the log that are of "Error" entry type.</summary>
        public int ErrorCount
        {
            get
            {
                int rc = 0;
                foreach (XMLLogEntry entry in m_Entries)
                    if (entry.Type == XMLLogEntryType.Error) rc++;
                return rc;
            }
        }

        private readonly List<XMLLogEntry> m_Entries = new List<XMLLogEntry>();
    }

}
