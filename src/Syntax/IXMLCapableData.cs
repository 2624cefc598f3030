using System.Xml;
using System.Windows.Forms;

namespace Syntax
{
	/// <summary>
	/// enumeration outlining the type of the Log entry
	/// </summary>
	enum XMLLogEntryType
	{
		/// <summary>
		/// Only Message is set explicitly, so Warning and Error follow it as 1 and 2.
		/// </summary>
		Message = 0,
		Warning,
		Error
	};

	/// <summary>
	/// Interface for enabling XML read/write
	/// </summary>
	interface IXMLCapableData
	{
		/// <summary>
		/// write this data item to the xml node
		/// NOTE: make sure -you- have generated the xnode successfully before calling
		/// this function.
		/// </summary>
		/// <param name="xNode">xml node to save the data to</param>
		/// <param name="Log">global log at which to log the data</param>
		bool Write(XmlNode xNode, XMLLog Log);

		/// <summary>
		/// read this data item from the xml node
		/// </summary>
		/// <param name="xNode">xml node to read the data from</param>
		/// <param name="Log">global log at which to log the data</param>
		bool Read(XmlNode xNode, XMLLog Log);

		/// <summary>
		/// Register the contents of the class with a custom property grid
		/// </summary>
		/// <param name="grid">reference to a property grid object that can be modified</param>
		void RegisterWithPropertyGrid(PropertyGrid grid);
	}
}
