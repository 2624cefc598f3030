/*
 * Circular progress indicator that paints a filled ring segment for a 0–100 value, optionally with
 * the number centred. StartSpin drives it with a 50 ms timer that steps Progress by one and wraps
 * at 100, so the segment grows to a full ring at 50 and then shrinks. StopSpin disposes that
 * timer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ScriptEditor.Controls
{
	public class Spinner : UserControl
	{
		private int m_Progress;
		private Timer m_Timer;
		private bool m_OmitZero = true;
		private float m_RingWidth = 10;
		private bool m_ShowProgress = true;
		private System.ComponentModel.IContainer components;
	public Spinner()
		{
			InitializeComponent();
			RhinoWindows.Forms.FormUtilities.InitializeUserControl(this);
		}

		public int Progress
		{
			get
			{
				return m_Progress;
			}
			set
			{
				// Clamps to 0..100. With zero omitted, which is the default, 0 becomes 1, so -5
				// ends as 1 and 150 as 100.
				m_Progress = Math.Max(Math.Min(value, 100), 0);
				if (m_Progress == 0 && m_OmitZero)
				{
					m_Progress = 1;
				}
				Refresh();
			}
		}

		public void IncreaseProgress()
		{
			// At 99 this sets 100, which is reset to 0 and so stored as 1 unless AllowZero is
			// true. A cycle is therefore 99 or 100 ticks, about 5 seconds at 50 ms.
			Progress += 1;
			if (m_Progress >= 100)
			{
				Progress = 0;
			}
		}

		public bool ShowProgress
		{
			get
			{
				return m_ShowProgress;
			}
			set
			{
				m_ShowProgress = value;
				Refresh();
			}
		}

		public bool AllowZero
		{
			get
			{
				return ! m_OmitZero;
			}
			// There is no Refresh here; the flag only affects the next Progress assignment.
			set
			{
				m_OmitZero = ! value;
			}
		}

		public float RingWidth
		{
			get
			{
				return m_RingWidth;
			}
			set
			{
				m_RingWidth = value;
				Refresh();
			}
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			IncreaseProgress();
			Refresh();
		}

		public void StartSpin()
		{
			// Disposes any earlier timer so repeated calls leave only one ticking.
			m_Timer?.Dispose();
			m_Timer = new Timer();
			m_Timer.Interval = 50;
			m_Timer.Tick += Timer_Tick;
			m_Timer.Enabled = true;
		}

		public void StopSpin()
		{
			m_Timer.Enabled = false;
			m_Timer.Dispose();
			m_Timer = null;
		}

		private void PaintEvent(object sender, PaintEventArgs e)
		{
			e.Graphics.Clear(BackColor);
			e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
			e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

			using SolidBrush sb = new SolidBrush(ForeColor);
			using GraphicsPath gp = new GraphicsPath();
			bool exit = false;

			if (m_Progress == 0 || m_Progress == 100)
			{
				exit = true;
			}
			else if (m_Progress == 50)
			{
				e.Graphics.FillEllipse(sb, 0, 0, Width - 1, Height - 1);
				using (SolidBrush back = new SolidBrush(BackColor)) e.Graphics.FillEllipse(back, m_RingWidth, m_RingWidth, Width - 2 * m_RingWidth - 1, Height - 2 * m_RingWidth - 1);
				exit = true;
			}
			else if (m_Progress < 50)
			{
				// The sweep is 7.2 degrees per step, so 25 gives 180. The inner arc runs back from
				// 180 to 0 and the outer arc out from 0 to 180, and closing the figure joins them
				// into a segment m_RingWidth thick.
				gp.AddArc(m_RingWidth, m_RingWidth, Width - 2 * m_RingWidth - 1, Height - 2 * m_RingWidth - 1, Convert.ToSingle(0.02 * m_Progress * 360), - Convert.ToSingle(0.02 * m_Progress * 360));
				gp.AddArc(0, 0, Width - 1, Height - 1, 0, Convert.ToSingle(0.02 * m_Progress * 360));
			}
			else if (m_Progress > 50)
			{
				// Above 50 the segment shrinks: 75 gives inverted 25 and a 180-degree segment
				// spanning -180 to 0.
				int inverted = 100 - m_Progress;
				gp.AddArc(m_RingWidth, m_RingWidth, Width - 2 * m_RingWidth - 1, Height - 2 * m_RingWidth - 1, 0, - Convert.ToSingle(0.02 * inverted * 360));
				gp.AddArc(0, 0, Width - 1, Height - 1, - Convert.ToSingle(0.02 * inverted * 360), Convert.ToSingle(0.02 * inverted * 360));
			}
			else
			{
				exit = true;
			}

			if (! exit)
			{
				gp.CloseAllFigures();
				e.Graphics.FillPath(sb, gp);
			}

			if (! m_ShowProgress)
			{
				return;
			}

			SizeF textSize = e.Graphics.MeasureString(m_Progress.ToString(), Font);
			e.Graphics.DrawString(m_Progress.ToString(), Font, sb, 0.5f * Width - 0.5f * textSize.Width, 0.5f * Height - 0.5f * textSize.Height);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!(components == null))
				{
					components.Dispose();
				}
				m_Timer?.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Spinner));
			SuspendLayout();
			// 
			// Spinner
			// 
			resources.ApplyResources(this, "$this");
			AutoScaleMode = AutoScaleMode.Font;
			Name = "Spinner";
			Paint += PaintEvent;
			ResumeLayout(false);

		}
	}
}
