/*
 * Options page for editing the default script header in a syntax-highlighting editor. On Load it
 * copies the main script editor's settings and lexer onto its own editor and fills it from
 * FileServer.CustomScriptHeader(false). Toolbar buttons and the special-characters drop-down
 * insert fixed tags or symbols through the text source bound to that editor, and the
 * default-header button replaces the whole text with a built-in template. Nothing is stored until
 * the host calls SaveSettings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ScriptEditor.Controls
{
	public class HeaderOptionsPage : UserControl
	{
		/// <summary>
		/// Container that owns the image list, text source and editor created in
		/// InitializeComponent, so Dispose releases them together.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ImageList HeaderIcons;
		/// <summary>
		/// Bound as the editor's Source, so text inserted here shows up in HeaderEditor.
		/// </summary>
		private QWhale.Editor.TextSource.TextSource HeaderSource;
		private QWhale.Editor.SyntaxEdit HeaderEditor;
		private ToolStrip ToolStrip1;
		private ToolStripButton DateTagToolstripButton;
		private ToolStripButton TimeTagToolstripButton;
		private ToolStripSeparator ToolStripSeparator2;
		private ToolStripButton DefaultHeaderToolstripButton;
		private ToolStripDropDownButton SpecialCharsToolstripButton;
		private ToolStripMenuItem CopyrightSymbolToolStripMenuItem;
		private ToolStripMenuItem TrademarkSymbolToolStripMenuItem;
		private ToolStripMenuItem RegisteredToolStripMenuItem;
		private ToolStripMenuItem BulletSymbolToolStripMenuItem;
		private ToolStripMenuItem EllipsisToolStripMenuItem;
		private ToolStripMenuItem NumeroSignToolStripMenuItem;

		public HeaderOptionsPage()
		{
			InitializeComponent();
			RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);
		}

		/// <summary>
		/// Writes the editor's current text, including any inserted tags, to the persistent
		/// DefaultHeader setting; edits made since Load are kept only if the host calls this.
		/// </summary>
		public void SaveSettings()
		{
			Utility.PersistentSettings.DefaultHeader = HeaderEditor.Text;
		}

		private void LoadEvent(object sender, EventArgs e)
		{
			FileServer.MatchEditors(FileServer.ScriptServer.TextEditor, HeaderEditor);
			ScriptEditor.Forms.MainWindow.TheMainWindow.SetTemporaryActiveEditor(HeaderEditor);
			HeaderEditor.UseDefaultMenu = true;
			HeaderEditor.Selection.Options |= QWhale.Editor.SelectionOptions.SmartFormat;
			HeaderEditor.Lexer = FileServer.ScriptServer.CurrentParser;
			HeaderEditor.Text = FileServer.CustomScriptHeader(false);
		}
		private void DateTagClickEvent(object sender, EventArgs e)
		{
			HeaderSource.Insert("{DATE}");
		}
		private void TimeTagClickEvent(object sender, EventArgs e)
		{
			HeaderSource.Insert("{TIME}");
		}
		private void CopyrightSymbolClickEvent(object sender, EventArgs e)
		{
			HeaderSource.Insert("©");
		}
		private void EllipsisClickEvent(object sender, EventArgs e)
		{
			HeaderSource.Insert("…");
		}
		private void TrademargSymbolClickEvent(object sender, EventArgs e)
		{
			HeaderSource.Insert("™");
		}
		private void RegisteredClickEvent(object sender, EventArgs e)
		{
			HeaderSource.Insert("®");
		}
		private void BulletSymbolClickEvent(object sender, EventArgs e)
		{
			HeaderSource.Insert("•");
		}
		private void NumeroSignClickEvent(object sender, EventArgs e)
		{
			HeaderSource.Insert("№");
		}
		private void DefaultHeaderClickEvent(object sender, EventArgs e)
		{
			// Overwrites any current text; the template carries the same {DATE} and {TIME} tags
			// the two tag buttons insert.
			HeaderEditor.Text = "Option Explicit\r\n'Script written by <insert name>\r\n'Script copyrighted by <insert company name>\r\n'Script version {DATE} {TIME}\r\n\r\nCall Main()\r\nSub Main()\r\n\r\nEnd Sub";
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!(components == null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HeaderOptionsPage));
			this.HeaderIcons = new ImageList(this.components);
			this.HeaderSource = new QWhale.Editor.TextSource.TextSource(this.components);
			this.HeaderEditor = new QWhale.Editor.SyntaxEdit(this.components);
			this.ToolStrip1 = new ToolStrip();
			this.DateTagToolstripButton = new ToolStripButton();
			this.TimeTagToolstripButton = new ToolStripButton();
			this.SpecialCharsToolstripButton = new ToolStripDropDownButton();
			this.CopyrightSymbolToolStripMenuItem = new ToolStripMenuItem();
			this.TrademarkSymbolToolStripMenuItem = new ToolStripMenuItem();
			this.RegisteredToolStripMenuItem = new ToolStripMenuItem();
			this.BulletSymbolToolStripMenuItem = new ToolStripMenuItem();
			this.EllipsisToolStripMenuItem = new ToolStripMenuItem();
			this.NumeroSignToolStripMenuItem = new ToolStripMenuItem();
			this.ToolStripSeparator2 = new ToolStripSeparator();
			this.DefaultHeaderToolstripButton = new ToolStripButton();
			this.ToolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// HeaderIcons
			// 
			this.HeaderIcons.ImageStream = (System.Windows.Forms.ImageListStreamer)(resources.GetObject("HeaderIcons.ImageStream"));
			this.HeaderIcons.TransparentColor = System.Drawing.Color.Magenta;
			this.HeaderIcons.Images.SetKeyName(0, "");
			this.HeaderIcons.Images.SetKeyName(1, "");
			this.HeaderIcons.Images.SetKeyName(2, "");
			// 
			// HeaderSource
			// 
			this.HeaderSource.OptimizedForMemory = false;
			// 
			// HeaderEditor
			// 
			this.HeaderEditor.BackColor = System.Drawing.SystemColors.Window;
			this.HeaderEditor.Cursor = System.Windows.Forms.Cursors.IBeam;
			resources.ApplyResources(this.HeaderEditor, "HeaderEditor");
			this.HeaderEditor.Gutter.LineNumbersForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.HeaderEditor.Gutter.Options = (QWhale.Editor.GutterOptions)(QWhale.Editor.GutterOptions.PaintLineNumbers | QWhale.Editor.GutterOptions.PaintLinesOnGutter | QWhale.Editor.GutterOptions.PaintLineModificators);
			this.HeaderEditor.Name = "HeaderEditor";
			this.HeaderEditor.Outlining.ImageSize = 8;
			this.HeaderEditor.SearchGlobal = false;
			this.HeaderEditor.Source = this.HeaderSource;
			// 
			// ToolStrip1
			// 
			this.ToolStrip1.GripStyle = ToolStripGripStyle.Hidden;
			this.ToolStrip1.Items.AddRange(new ToolStripItem[] {
            this.DateTagToolstripButton,
            this.TimeTagToolstripButton,
            this.SpecialCharsToolstripButton,
            this.ToolStripSeparator2,
            this.DefaultHeaderToolstripButton});
			resources.ApplyResources(this.ToolStrip1, "ToolStrip1");
			this.ToolStrip1.Name = "ToolStrip1";
			this.ToolStrip1.RenderMode = ToolStripRenderMode.System;
			// 
			// DateTagToolstripButton
			// 
			resources.ApplyResources(this.DateTagToolstripButton, "DateTagToolstripButton");
			this.DateTagToolstripButton.Name = "DateTagToolstripButton";
			this.DateTagToolstripButton.Click += new System.EventHandler(this.DateTagClickEvent);
			// 
			// TimeTagToolstripButton
			// 
			resources.ApplyResources(this.TimeTagToolstripButton, "TimeTagToolstripButton");
			this.TimeTagToolstripButton.Name = "TimeTagToolstripButton";
			this.TimeTagToolstripButton.Click += new System.EventHandler(this.TimeTagClickEvent);
			// 
			// SpecialCharsToolstripButton
			// 
			this.SpecialCharsToolstripButton.DropDownItems.AddRange(new ToolStripItem[] {
            this.CopyrightSymbolToolStripMenuItem,
            this.TrademarkSymbolToolStripMenuItem,
            this.RegisteredToolStripMenuItem,
            this.BulletSymbolToolStripMenuItem,
            this.EllipsisToolStripMenuItem,
            this.NumeroSignToolStripMenuItem});
			resources.ApplyResources(this.SpecialCharsToolstripButton, "SpecialCharsToolstripButton");
			this.SpecialCharsToolstripButton.Name = "SpecialCharsToolstripButton";
			// 
			// CopyrightSymbolToolStripMenuItem
			// 
			this.CopyrightSymbolToolStripMenuItem.Name = "CopyrightSymbolToolStripMenuItem";
			resources.ApplyResources(this.CopyrightSymbolToolStripMenuItem, "CopyrightSymbolToolStripMenuItem");
			this.CopyrightSymbolToolStripMenuItem.Click += new System.EventHandler(this.CopyrightSymbolClickEvent);
			// 
			// TrademarkSymbolToolStripMenuItem
			// 
			this.TrademarkSymbolToolStripMenuItem.Name = "TrademarkSymbolToolStripMenuItem";
			resources.ApplyResources(this.TrademarkSymbolToolStripMenuItem, "TrademarkSymbolToolStripMenuItem");
			this.TrademarkSymbolToolStripMenuItem.Click += new System.EventHandler(this.TrademargSymbolClickEvent);
			// 
			// RegisteredToolStripMenuItem
			// 
			this.RegisteredToolStripMenuItem.Name = "RegisteredToolStripMenuItem";
			resources.ApplyResources(this.RegisteredToolStripMenuItem, "RegisteredToolStripMenuItem");
			this.RegisteredToolStripMenuItem.Click += new System.EventHandler(this.RegisteredClickEvent);
			// 
			// BulletSymbolToolStripMenuItem
			// 
			this.BulletSymbolToolStripMenuItem.Name = "BulletSymbolToolStripMenuItem";
			resources.ApplyResources(this.BulletSymbolToolStripMenuItem, "BulletSymbolToolStripMenuItem");
			this.BulletSymbolToolStripMenuItem.Click += new System.EventHandler(this.BulletSymbolClickEvent);
			// 
			// EllipsisToolStripMenuItem
			// 
			this.EllipsisToolStripMenuItem.Name = "EllipsisToolStripMenuItem";
			resources.ApplyResources(this.EllipsisToolStripMenuItem, "EllipsisToolStripMenuItem");
			this.EllipsisToolStripMenuItem.Click += new System.EventHandler(this.EllipsisClickEvent);
			// 
			// NumeroSignToolStripMenuItem
			// 
			this.NumeroSignToolStripMenuItem.Name = "NumeroSignToolStripMenuItem";
			resources.ApplyResources(this.NumeroSignToolStripMenuItem, "NumeroSignToolStripMenuItem");
			this.NumeroSignToolStripMenuItem.Click += new System.EventHandler(this.NumeroSignClickEvent);
			// 
			// ToolStripSeparator2
			// 
			this.ToolStripSeparator2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
			this.ToolStripSeparator2.Name = "ToolStripSeparator2";
			resources.ApplyResources(this.ToolStripSeparator2, "ToolStripSeparator2");
			// 
			// DefaultHeaderToolstripButton
			// 
			resources.ApplyResources(this.DefaultHeaderToolstripButton, "DefaultHeaderToolstripButton");
			this.DefaultHeaderToolstripButton.Name = "DefaultHeaderToolstripButton";
			this.DefaultHeaderToolstripButton.Click += new System.EventHandler(this.DefaultHeaderClickEvent);
			// 
			// HeaderOptionsPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.HeaderEditor);
			this.Controls.Add(this.ToolStrip1);
			this.Name = "HeaderOptionsPage";
			this.Load += new System.EventHandler(this.LoadEvent);
			this.ToolStrip1.ResumeLayout(false);
			this.ToolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
