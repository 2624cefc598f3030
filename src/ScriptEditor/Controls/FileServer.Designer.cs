using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using QWhale.Common;
using QWhale.Editor;
using QWhale.Editor.Dialogs;
using ScriptEditor.Controls;

namespace ScriptEditor.Controls
{
    internal partial class FileServer : System.Windows.Forms.UserControl
    {
        #region Component Designer generated code
        //UserControl overrides dispose to clean up the component list
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer
        private System.ComponentModel.IContainer components = null;
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScriptEditor.Controls.FileServer));
            this.m_gutter_icons = new System.Windows.Forms.ImageList(this.components);
            this.Panel1 = new System.Windows.Forms.Panel();
            this.lblProcBlock = new System.Windows.Forms.Label();
            this.lblSep2 = new System.Windows.Forms.Label();
            this.lblCol = new System.Windows.Forms.Label();
            this.lblSep1 = new System.Windows.Forms.Label();
            this.lblStatSep1 = new System.Windows.Forms.Label();
            this.lblLine = new System.Windows.Forms.Label();
            this.m_text_editor = new QWhale.Editor.SyntaxEdit(this.components);
            this.FileTab = new ScriptEditor.Controls.FileTabControl();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_gutter_icons
            // 
            this.m_gutter_icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_gutter_icons.ImageStream")));
            this.m_gutter_icons.TransparentColor = System.Drawing.Color.Magenta;
            this.m_gutter_icons.Images.SetKeyName(0, "Null_Marker.bmp");
            this.m_gutter_icons.Images.SetKeyName(1, "Active_BreakPoint.bmp");
            this.m_gutter_icons.Images.SetKeyName(2, "Inactive_BreakPoint.bmp");
            this.m_gutter_icons.Images.SetKeyName(3, "Invalid_BreakPoint.bmp");
            // 
            // Panel1
            // 
            this.Panel1.Controls.Add(this.lblProcBlock);
            this.Panel1.Controls.Add(this.lblSep2);
            this.Panel1.Controls.Add(this.lblCol);
            this.Panel1.Controls.Add(this.lblSep1);
            this.Panel1.Controls.Add(this.lblStatSep1);
            this.Panel1.Controls.Add(this.lblLine);
			resources.ApplyResources(this.Panel1, "Panel1");
            this.Panel1.Name = "Panel1";
            // 
            // lblProcBlock
            // 
			resources.ApplyResources(this.lblProcBlock, "lblProcBlock");
            this.lblProcBlock.Name = "lblProcBlock";
            this.lblProcBlock.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ProcBlockLabelMouseDownEvent);
            // 
            // lblSep2
            // 
            this.lblSep2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.lblSep2, "lblSep2");
            this.lblSep2.Name = "lblSep2";
            // 
            // lblCol
            // 
			resources.ApplyResources(this.lblCol, "lblCol");
            this.lblCol.Name = "lblCol";
            // 
            // lblSep1
            // 
            this.lblSep1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.lblSep1, "lblSep1");
            this.lblSep1.Name = "lblSep1";
            // 
            // lblStatSep1
            // 
			resources.ApplyResources(this.lblStatSep1, "lblStatSep1");
            this.lblStatSep1.Name = "lblStatSep1";
            // 
            // lblLine
            // 
			resources.ApplyResources(this.lblLine, "lblLine");
            this.lblLine.Name = "lblLine";
            this.lblLine.MouseDown += new System.Windows.Forms.MouseEventHandler(this.LineLabelMouseDownEvent);
            this.lblLine.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LineLabelMouseMoveEvent);
            this.lblLine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.LineLabelMouseUpEvent);
            // 
            // m_text_editor
            // 
            this.m_text_editor.AutoCorrection = true;
			this.m_text_editor.BackColor = System.Drawing.SystemColors.Window;
			this.m_text_editor.BorderStyle = QWhale.Common.EditBorderStyle.None;
			this.m_text_editor.Braces.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
			this.m_text_editor.Braces.BracesOptions = QWhale.Editor.TextSource.BracesOptions.ForeColor | QWhale.Editor.TextSource.BracesOptions.InsertBrace;
			this.m_text_editor.CodeCompletionChars = new char[] {
        ((char)(46)),
        ((char)(40)),
        ((char)(44))};
			this.m_text_editor.Cursor = System.Windows.Forms.Cursors.IBeam;
			resources.ApplyResources(this.m_text_editor, "m_text_editor");
			this.m_text_editor.EditMargin.PenColor = System.Drawing.SystemColors.ControlLight;
			this.m_text_editor.EditMargin.Position = 0;
			this.m_text_editor.Gutter.BookMarkImageIndex = 0;
			this.m_text_editor.Gutter.LineNumbersAlignment = System.Drawing.StringAlignment.Far;
			this.m_text_editor.Gutter.LineNumbersForeColor = System.Drawing.SystemColors.ControlText;
			this.m_text_editor.Gutter.LineNumbersLeftIndent = 5;
			this.m_text_editor.Gutter.LineNumbersRightIndent = 3;
			this.m_text_editor.Gutter.Options = QWhale.Editor.GutterOptions.Background | QWhale.Editor.GutterOptions.Marker | QWhale.Editor.GutterOptions.LineNumbers;
			this.m_text_editor.Gutter.OutliningLeftIndent = 0;
			this.m_text_editor.Gutter.OutliningRightIndent = 0;
			this.m_text_editor.Gutter.UserMarginBackColor = System.Drawing.Color.Transparent;
			this.m_text_editor.Gutter.Width = 20;
			this.m_text_editor.Gutter.WrapImageIndex = -1;
			this.m_text_editor.HyperText.HighlightHyperText = true;
			this.m_text_editor.LineSeparator.ContentDividerColor = System.Drawing.SystemColors.ControlDark;
			this.m_text_editor.LineSeparator.HighlightBackColor = System.Drawing.SystemColors.Control;
			this.m_text_editor.LineSeparator.HighlightForeColor = System.Drawing.SystemColors.ControlText;
			this.m_text_editor.LineSeparator.LineColor = System.Drawing.SystemColors.Control;
			this.m_text_editor.LineSeparator.Options = QWhale.Editor.SeparatorOptions.Content;
			this.m_text_editor.Name = "m_text_editor";
			this.m_text_editor.NavigateOptions = QWhale.Editor.TextSource.NavigateOptions.Hyperlink | QWhale.Editor.TextSource.NavigateOptions.Control | QWhale.Editor.TextSource.NavigateOptions.Email;
			this.m_text_editor.Outlining.AllowOutlining = true;
			this.m_text_editor.Outlining.ImageSize = 8;
			this.m_text_editor.Outlining.OutlineColor = System.Drawing.SystemColors.ControlDark;
			this.m_text_editor.Scrolling.Options = QWhale.Editor.ScrollingOptions.All;
			this.m_text_editor.Scrolling.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.ForcedBoth;
			this.m_text_editor.SearchGlobal = false;
			this.m_text_editor.Selection.Options = QWhale.Editor.SelectionOptions.BlockSelection | QWhale.Editor.SelectionOptions.SmartParser | QWhale.Editor.SelectionOptions.SelectionStartsLine;
			this.m_text_editor.UseDefaultMenu = false;
			this.m_text_editor.WhiteSpace.EofSymbol = '■';
			this.m_text_editor.WhiteSpace.SymbolColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.m_text_editor.WhiteSpace.TabSymbol = '●';
            this.m_text_editor.GutterClick += new System.EventHandler(this.EditorGutterClickEvent);
            this.m_text_editor.SourceStateChanged += new QWhale.Editor.NotifyEvent(this.EditorSourceStateChangedEvent);
            this.m_text_editor.ModifiedChanged += new System.EventHandler(this.EditorModifiedChangedEvent);
            this.m_text_editor.CustomDraw += new QWhale.Editor.CustomDrawEvent(this.EditorCustomDrawEvent);
            this.m_text_editor.Click += new System.EventHandler(this.EditorGutterClickEvent);
            this.m_text_editor.DragEnter += new System.Windows.Forms.DragEventHandler(this.EditorDragEnterEvent);
            this.m_text_editor.DragLeave += new System.EventHandler(this.EditorDragLeaveEvent);
            this.m_text_editor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.EditorMouseDownEvent);
            // 
			// FileTab
			// 
			this.FileTab.AllowDrop = true;
			this.FileTab.BackColor = System.Drawing.SystemColors.Control;
			this.FileTab.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.FileTab, "FileTab");
			this.FileTab.Name = "FileTab";
			// 
			// FileServer
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this.m_text_editor);
			this.Controls.Add(this.FileTab);
			this.Controls.Add(this.Panel1);
            this.Name = "FileServer";
            this.Load += new System.EventHandler(this.LoadEvent);
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
        #endregion // component designer code

        #region fields
        //NOTE: The following fields are required by the Component Designer
        //They can be modified using the Component Designer.
        //Do not modify them using the code editor.
        private Panel Panel1;
        private Label lblCol;
        private Label lblLine;
        private Label lblProcBlock;
        private ImageList m_gutter_icons;
        private Label lblStatSep1;
        private Label lblSep2;
        private Label lblSep1;
        private FileTabControl FileTab;

        private QWhale.Editor.SyntaxEdit m_text_editor;
        #endregion // field instances
    }
}
