// Stand-in for the DirectX sample framework (customised copy): Framework, its callbacks and events, written from zViewer's callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;

namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	public interface IFrameworkCallback
	{
		void OnFrameMove(Device device, double totalTime, float elapsedTime);
		void OnFrameRender(Device device, double totalTime, float elapsedTime);
	}

	public interface IDeviceCreation
	{
		bool IsDeviceAcceptable(Caps caps, Format adapterFormat, Format backBufferFormat, bool isWindowed);
		void ModifyDeviceSettings(DeviceSettings settings, Caps caps);
	}

	public class DeviceSettings
	{
		public PresentParameters presentParams = new PresentParameters();
	}

	public class DeviceEventArgs : EventArgs
	{
		public readonly Device Device;
		public readonly SurfaceDescription BackBufferDescription;
		public DeviceEventArgs(Device d, SurfaceDescription desc) { Device = d; BackBufferDescription = desc; }
	}

	public delegate void DeviceEventHandler(object sender, DeviceEventArgs e);
	public delegate void KeyboardCallback(Keys key, bool isKeyDown, bool isKeyAltDown);
	public delegate void MouseCallback(bool leftDown, bool rightDown, bool middleDown, bool side1Down, bool side2Down, int wheel, int x, int y);
	public delegate IntPtr WndProcCallback(IntPtr hWnd, NativeMethods.WindowMessage msg, IntPtr wParam, IntPtr lParam, ref bool noFurtherProcessing);

	/// <summary>
	/// Binds to the control given to SetWinformWindow, makes the stand-in Device for its client size and runs the
	/// form's message loop, calling OnFrameMove and OnFrameRender about every 15 ms with real times.
	/// </summary>
	public class Framework : IDisposable
	{
		public static Size DefaultStartingSize { get; set; } = new Size(640, 480);

		internal Control window;
		internal readonly List<Dialog> dialogs = new List<Dialog>();
		Device device;
		SurfaceDescription backBuffer;
		Size windowSize;
		IDeviceCreation deviceCallback;
		IFrameworkCallback frameCallback;
		KeyboardCallback keyboardCallback;
		MouseCallback mouseCallback;
		MainMenu menu;
		Form settingsForm;
		bool windowed = true, reference, timePaused, renderingPaused, disposed;
		FormBorderStyle savedBorder;
		FormWindowState savedState;
		readonly Stopwatch clock = new Stopwatch();
		double totalTime, lastTime;
		string lastError;

		public event EventHandler Disposing;
		public event EventHandler DeviceLost;
		public event DeviceEventHandler DeviceCreated;
		public event DeviceEventHandler DeviceReset;

		public Device Device { get { return device; } }
		public SurfaceDescription BackBufferSurfaceDescription { get { return backBuffer; } }
		public bool IsWindowed { get { return windowed; } }
		public bool IsD3DSettingsDialogShowing { get { return settingsForm != null && settingsForm.Visible; } }
		public int ExitCode { get; }

		public MainMenu main_menu
		{
			get { return menu; }
			set { menu = value; Form f = window?.FindForm(); if (f != null) f.Menu = value; }
		}

		/// <summary>
		/// This stub ignores all three flags and does nothing, while the sample framework's
		/// Initialize uses them to parse the command line, handle its default hotkeys and show
		/// message boxes on errors.
		/// </summary>
		public void Initialize(bool parseCommandLine, bool handleDefaultHotkeys, bool showMsgBoxOnError) { }
		public void SetCallbackInterface(IFrameworkCallback callback) { frameCallback = callback; }
		public void SetKeyboardCallback(KeyboardCallback callback) { keyboardCallback = callback; }
		public void SetMouseCallback(MouseCallback callback) { mouseCallback = callback; }
		/// <summary>
		/// The callback is dropped, so no window message ever reaches it, whereas the sample
		/// framework passes each message of its window to this callback.
		/// </summary>
		public void SetWndProcCallback(WndProcCallback callback) { }
		public void SetCursorSettings(bool showCursorWhenFullScreen, bool clipCursorWhenFullScreen) { }

		public void SetWinformWindow(Control focus, Control fullscreen, Control windowed)
		{
			window = windowed;
			window.PreviewKeyDown += (s, e) => e.IsInputKey = true;
			window.KeyDown += (s, e) => keyboardCallback?.Invoke(e.KeyCode, true, e.Alt);
			window.KeyUp += (s, e) => keyboardCallback?.Invoke(e.KeyCode, false, e.Alt);
			window.MouseDown += (s, e) => { window.Focus(); Mouse(e, 0, Control.MouseButtons | e.Button); };
			window.MouseUp += (s, e) => Mouse(e, 0, Control.MouseButtons & ~e.Button);
			window.MouseMove += (s, e) => Mouse(e, 0, Control.MouseButtons);
			window.MouseWheel += (s, e) => Mouse(e, e.Delta, Control.MouseButtons);
			window.SizeChanged += (s, e) => { if (!renderingPaused) HandlePossibleSizeChange(); };
			Form form = window.FindForm();
			if (form != null && menu != null) form.Menu = menu;
			foreach (Dialog d in dialogs) d.Attach(window);
		}

		void Mouse(MouseEventArgs e, int wheel, MouseButtons b)
		{
			Camera.viewDragged = (b & MouseButtons.Left) != 0;
			mouseCallback?.Invoke((b & MouseButtons.Left) != 0, (b & MouseButtons.Right) != 0, (b & MouseButtons.Middle) != 0,
				(b & MouseButtons.XButton1) != 0, (b & MouseButtons.XButton2) != 0, wheel, e.X, e.Y);
		}

		/// <summary>
		/// The adapter ordinal and the answer of IsDeviceAcceptable are ignored and the formats are
		/// fixed, while the sample framework enumerates adapters and modes and keeps only settings
		/// the callback accepts.
		/// </summary>
		public void CreateDevice(uint adapterOrdinal, bool windowed, int suggestedWidth, int suggestedHeight, IDeviceCreation callback)
		{
			this.windowed = windowed;
			callback?.IsDeviceAcceptable(new Caps(), Format.X8R8G8B8, Format.X8R8G8B8, windowed);
			deviceCallback = callback;
			windowSize = window != null ? window.ClientSize : new Size(suggestedWidth, suggestedHeight);
			if (windowSize.Width <= 0 || windowSize.Height <= 0) windowSize = DefaultStartingSize;
			Size size = BackBufferSize(windowSize);
			device = new Device(size.Width, size.Height);
			SetBackBuffer(size);
			DeviceCreated?.Invoke(this, new DeviceEventArgs(device, backBuffer));
			DeviceReset?.Invoke(this, new DeviceEventArgs(device, backBuffer));
		}

		void SetBackBuffer(Size size) { backBuffer = new SurfaceDescription { Width = size.Width, Height = size.Height }; }

		// A dialog's location from the back buffer to the window. Its controls are window controls of their own size, not
		// drawn into the back buffer that the window stretches; a dialog is placed at 0 or from the back buffer's right or
		// bottom edge (as zViewer's hud at Width - 170), so a coordinate other than 0 keeps its distance from that window edge.
		internal Point ToWindow(Point p) { return new Point(ToWindow(p.X, backBuffer.Width, windowSize.Width), ToWindow(p.Y, backBuffer.Height, windowSize.Height)); }

		static int ToWindow(int v, int back, int win) { return back > 0 && v != 0 ? win - (back - v) : v; }

		// The back buffer for a window of this client size, as the application's ModifyDeviceSettings shapes it.
		Size BackBufferSize(Size client)
		{
			DeviceSettings settings = new DeviceSettings();
			settings.presentParams.BackBufferWidth = client.Width;
			settings.presentParams.BackBufferHeight = client.Height;
			deviceCallback?.ModifyDeviceSettings(settings, new Caps());
			return new Size(settings.presentParams.BackBufferWidth, settings.presentParams.BackBufferHeight);
		}

		void ResetDevice(Size client)
		{
			if (device == null || client.Width <= 0 || client.Height <= 0) return;
			windowSize = client;
			Size size = BackBufferSize(client);
			DeviceLost?.Invoke(this, EventArgs.Empty);
			device.Reset(size.Width, size.Height);
			SetBackBuffer(size);
			DeviceReset?.Invoke(this, new DeviceEventArgs(device, backBuffer));
		}

		public void HandlePossibleSizeChange()
		{
			Pause(false, false);
			if (window != null && window.ClientSize != windowSize)
				ResetDevice(window.ClientSize);
		}

		public void ChangeResolution() { ResetDevice(window != null ? window.ClientSize : windowSize); }

		public void Pause(bool pauseTime, bool pauseRendering) { timePaused = pauseTime; renderingPaused = pauseRendering; }

		public void ToggleFullscreen()
		{
			Form f = window.FindForm();
			windowed = !windowed;
			if (!windowed)
			{
				savedBorder = f.FormBorderStyle;
				savedState = f.WindowState;
				f.FormBorderStyle = FormBorderStyle.None;
				f.WindowState = FormWindowState.Maximized;
			}
			else
			{
				f.FormBorderStyle = savedBorder;
				f.WindowState = savedState;
			}
			HandlePossibleSizeChange();
		}

		public void ToggleReference()
		{
			// Only a flag flips and the device is reset at the same size, so no reference
			// rasterizer device is made, unlike the sample framework, which recreates the device
			// as REF.
			reference = !reference;
			ResetDevice(windowSize);
		}

		/// <summary>A small device settings window: windowed or full screen, HAL or reference device.</summary>
		public void ShowSettingsDialog(bool show)
		{
			if (settingsForm == null || settingsForm.IsDisposed)
			{
				settingsForm = new Form { Text = "Direct3D Settings", FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(260, 96), ShowInTaskbar = false };
				CheckBox win = new CheckBox { Text = "Windowed", Location = new Point(10, 8), Size = new Size(240, 20) };
				CheckBox rf = new CheckBox { Text = "Reference device (REF)", Location = new Point(10, 32), Size = new Size(240, 20) };
				System.Windows.Forms.Button ok = new System.Windows.Forms.Button { Text = "OK", Location = new Point(170, 62) };
				settingsForm.VisibleChanged += (s, e) => { win.Checked = windowed; rf.Checked = reference; };
				ok.Click += (s, e) =>
				{
					if (win.Checked != windowed) ToggleFullscreen();
					if (rf.Checked != reference) ToggleReference();
					settingsForm.Hide();
				};
				settingsForm.FormClosing += (s, e) => { e.Cancel = true; settingsForm.Hide(); };
				settingsForm.Controls.AddRange(new System.Windows.Forms.Control[] { win, rf, ok });
			}
			if (show) settingsForm.Show(); else settingsForm.Hide();
		}

		public void MainLoop()
		{
			// Frames come from a WinForms timer about every 15 ms on the UI thread, not from the
			// sample framework's loop, which renders whenever the message queue is idle.
			using (Timer timer = new Timer { Interval = 15 })
			{
				timer.Tick += (s, e) => Frame();
				clock.Start();
				timer.Start();
				Application.Run(window.FindForm());
			}
			Shutdown();
		}

		void Frame()
		{
			double now = clock.Elapsed.TotalSeconds;
			float elapsed = (float)(now - lastTime);
			lastTime = now;
			if (timePaused) elapsed = 0;
			totalTime += elapsed;
			if (renderingPaused || device == null || frameCallback == null) return;
			try
			{
				frameCallback.OnFrameMove(device, totalTime, elapsed);
				frameCallback.OnFrameRender(device, totalTime, elapsed);
			}
			catch (Exception ex)
			{
				if (ex.Message != lastError) Console.Error.WriteLine("frame: " + ex);
				lastError = ex.Message;
			}
		}

		void Shutdown()
		{
			if (disposed || device == null) return;
			disposed = true;
			DeviceLost?.Invoke(this, EventArgs.Empty);
			Disposing?.Invoke(this, EventArgs.Empty);
			device.Dispose();
		}

		public void Dispose() { Shutdown(); }
	}
}
