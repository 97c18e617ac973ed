// List of the viewer's items (info points, object information, tours) with a three-item context menu.
using System;
using System.Drawing;
using System.Windows.Forms;
using zViewer.localhost;

namespace zViewerSample.Util
{
	/// <summary>
	/// The control wraps a ListBox of server items and turns selection, double click and the three
	/// menu entries into events. Each of these events has the selected item as sender. Because the
	/// list is private, add and clear are the only ways to fill it.
	/// </summary>
	public class ctlObjBrowserX : UserControl
	{
		public delegate void SelectObjectHandler(object sender, EventArgs e);
		public delegate void OpenObjectHandler(object sender, EventArgs e);
		public delegate void DeleteObjectHandler(object sender, EventArgs e);
		public delegate void ShowItemsEventHandler(object sender, bool show);
		public event SelectObjectHandler onSelect;
		/// <summary>
		/// The menu's Vai entry raises onClickSelect, while onSelect fires on every change of
		/// selection.
		/// </summary>
		public event SelectObjectHandler onClickSelect;
		public event OpenObjectHandler onOpen;
		public event DeleteObjectHandler onDelete;
		public event ShowItemsEventHandler onShowClicked;
		/// <summary>
		/// The menu is public, so its items can be reached from outside. The constructor adds Apri,
		/// Cancella and Vai as indexes 0, 1 and 2.
		/// </summary>
		public ContextMenu contextMenu1 = new ContextMenu();
		private ListBox lista = new ListBox();
		private CheckBox chkMostra = new CheckBox();

		public ctlObjBrowserX()
		{
			chkMostra.Text = "mostra";
			chkMostra.Checked = true;
			chkMostra.Dock = DockStyle.Top;
			chkMostra.CheckedChanged += new EventHandler(chkMostra_CheckedChanged);
			lista.Dock = DockStyle.Fill;
			// This lets the fill-docked list take the control's exact height instead of shrinking
			// to whole rows.
			lista.IntegralHeight = false;
			// Format is raised only when formatting is enabled; without it, each item would show
			// its ToString.
			lista.FormattingEnabled = true;
			lista.Format += new ListControlConvertEventHandler(lista_Format);
			lista.SelectedIndexChanged += new EventHandler(lista_SelectedIndexChanged);
			// A double click does the same as the Apri entry.
			lista.DoubleClick += new EventHandler(menuApri_Click);
			contextMenu1.MenuItems.Add("Apri", new EventHandler(menuApri_Click));
			contextMenu1.MenuItems.Add("Cancella", new EventHandler(menuCancella_Click));
			contextMenu1.MenuItems.Add("Vai", new EventHandler(menuSeleziona_Click));
			lista.ContextMenu = contextMenu1;
			// chkMostra is added after the fill-docked list, so it is docked first and takes the
			// top strip, and the list fills what is left.
			Controls.Add(lista);
			Controls.Add(chkMostra);
		}

		public void add(object item)
		{
			lista.Items.Add(item);
		}

		public void clear()
		{
			lista.Items.Clear();
		}

		/// <summary>
		/// Testo mostrato per ciascun tipo di elemento del server.
		/// </summary>
		private void lista_Format(object sender, ListControlConvertEventArgs e)
		{
			// Items of any other type keep the default text, which is their ToString.
			if (e.ListItem is zInfoPoint)
				e.Value = ((zInfoPoint)e.ListItem).Nome;
			else if (e.ListItem is zObjectInfo)
				e.Value = ((zObjectInfo)e.ListItem).Titolo;
			else if (e.ListItem is zGT)
				e.Value = ((zGT)e.ListItem).NomePercorso;
		}

		private void lista_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Clearing the list changes the selection to null, and that raises nothing here.
			if (lista.SelectedItem != null && onSelect != null)
				onSelect(lista.SelectedItem, e);
		}

		private void menuApri_Click(object sender, EventArgs e)
		{
			if (lista.SelectedItem != null && onOpen != null)
				onOpen(lista.SelectedItem, e);
		}

		private void menuCancella_Click(object sender, EventArgs e)
		{
			if (lista.SelectedItem != null && onDelete != null)
				onDelete(lista.SelectedItem, e);
		}

		private void menuSeleziona_Click(object sender, EventArgs e)
		{
			if (lista.SelectedItem != null && onClickSelect != null)
				onClickSelect(lista.SelectedItem, e);
		}

		private void chkMostra_CheckedChanged(object sender, EventArgs e)
		{
			// The sender is the control itself, not an item. The bool is the new checked state,
			// which starts as true.
			if (onShowClicked != null)
				onShowClicked(this, chkMostra.Checked);
		}
	}
}
