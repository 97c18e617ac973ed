// Stand-in for the DirectX sample framework (customised copy): Dialog and its controls as WinForms controls over the render window, written from zViewer's callers.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	/// <summary>
	/// A set of controls by id, laid over the framework's window at Location + (x, y). Controls added before
	/// SetWinformWindow are put on the window when it is bound; adding an id again replaces that control.
	/// </summary>
	public class Dialog
	{
		internal readonly Framework sample;
		readonly Dictionary<int, DialogControl> controls = new Dictionary<int, DialogControl>();
		Point location;

		public Dialog(Framework sample)
		{
			this.sample = sample;
			sample.dialogs.Add(this);
		}

		public Point Location { get { return location; } set { SetLocation(value.X, value.Y); } }

		public void SetLocation(int x, int y)
		{
			location = new Point(x, y);
			foreach (DialogControl c in controls.Values) c.Place();
		}

		public DialogButton AddButton(int id, string text, int x, int y, int width, int height)
		{
			return Add(new DialogButton(), id, text, x, y, width, height);
		}

		public StaticText AddStatic(int id, string text, int x, int y, int width, int height)
		{
			return Add(new StaticText(), id, text, x, y, width, height);
		}

		public EditBox AddEditBox(int id, string text, int x, int y, int width, int height)
		{
			return Add(new EditBox(), id, text, x, y, width, height);
		}

		public Slider AddSlider(int id, int x, int y, int width, int height, int min, int max, int value)
		{
			Slider c = Add(new Slider(), id, null, x, y, width, height);
			c.Bar.Minimum = min;
			c.Bar.Maximum = max;
			c.Value = value;
			return c;
		}

		T Add<T>(T c, int id, string text, int x, int y, int width, int height) where T : DialogControl
		{
			DialogControl old;
			if (controls.TryGetValue(id, out old)) old.ctl.Dispose();
			controls[id] = c;
			c.dialog = this;
			c.x = x;
			c.y = y;
			c.Text = text;
			c.ctl.Size = new Size(width, height);
			c.Place();
			if (sample.window != null) Attach(sample.window);
			return c;
		}

		internal void Attach(System.Windows.Forms.Control window)
		{
			foreach (DialogControl c in controls.Values)
				if (c.ctl.Parent != window)
				{
					window.Controls.Add(c.ctl);
					c.ctl.BringToFront();
				}
		}
	}

	public class DialogControl
	{
		internal System.Windows.Forms.Control ctl;
		internal Dialog dialog;
		internal int x, y;
		protected bool settingText;

		protected DialogControl(System.Windows.Forms.Control c) { ctl = c; }

		internal void Place() { Point p = dialog.sample.ToWindow(dialog.Location); ctl.Location = new Point(p.X + x, p.Y + y); }

		public string Text
		{
			get { return ctl.Text; }
			set { settingText = true; ctl.Text = value; settingText = false; }
		}
	}

	public class DialogButton : DialogControl
	{
		public event EventHandler Click;
		public DialogButton() : base(new System.Windows.Forms.Button()) { ctl.Click += (s, e) => Click?.Invoke(this, EventArgs.Empty); }
	}

	public class StaticText : DialogControl
	{
		public StaticText() : base(new Label { BackColor = Color.Transparent, ForeColor = Color.White }) { }
		public bool show { get { return ctl.Visible; } set { ctl.Visible = value; } }
	}

	/// <summary>Changed when the user edits the text (not when Text is set by code); Enter on the Return key.</summary>
	public class EditBox : DialogControl
	{
		public event EventHandler Changed;
		public event EventHandler Enter;

		public EditBox() : base(new TextBox())
		{
			ctl.TextChanged += (s, e) => { if (!settingText) Changed?.Invoke(this, EventArgs.Empty); };
			ctl.KeyDown += (s, e) =>
			{
				if (e.KeyCode != Keys.Return) return;
				e.SuppressKeyPress = true;
				Enter?.Invoke(this, EventArgs.Empty);
			};
		}
	}

	public class Slider : DialogControl
	{
		public event EventHandler ValueChanged;
		internal TrackBar Bar { get { return (TrackBar)ctl; } }
		public Slider() : base(new TrackBar { AutoSize = false, TickStyle = TickStyle.None }) { Bar.ValueChanged += (s, e) => ValueChanged?.Invoke(this, EventArgs.Empty); }
		public int Value { get { return Bar.Value; } set { Bar.Value = Math.Max(Bar.Minimum, Math.Min(Bar.Maximum, value)); } }
	}

	/// <summary>Only the type of the field zViewer.Logo.</summary>
	public class Image { }
}
