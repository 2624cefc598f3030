using System;

namespace Syntax
{
    /// <summary>
    /// Standard log entry object.
    /// </summary>
    sealed class XMLLogEntry
    {
        private readonly DateTime m_Event;
        private readonly string m_Source;
        private readonly string m_Text;
        private readonly XMLLogEntryType m_Type;

        public XMLLogEntry(string source, string text, XMLLogEntryType type)
        {
            // Local wall-clock time taken when the entry is created, not when it is read.
            m_Event = DateTime.Now;
            m_Source = source;
            m_Text = text;
            m_Type = type;
        }

        /// <summary>The original creator of this log entry.</summary>
        public string Source { get { return m_Source; } }

        /// <summary>The string message for this entry.</summary>
        public string Text { get { return m_Text; } }

        /// <summary>The log entry type.</summary>
        public XMLLogEntryType Type { get { return m_Type; } }

        /// <summary>When the entry was created.</summary>
        public DateTime Event { get { return m_Event; } }
    }
}
