/*
 * Turns a PictureButton into a selector that opens a popup menu listing MenuItems on mouse-down
 * and shows the chosen entry's image and text. The menu is created on the first press and refilled
 * from MenuItems each time it opens, so list changes take effect on the next press. The clicked
 * command's position becomes SelectedIndex, which also serves as the ImageList index.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using Crownwood.DotNetMagic.Common;

namespace Agilent.BRARENIA.ALDEREL.Components {
	using Crownwood.DotNetMagic.Menus;

	public class DropDownPictureButton : PictureButton
	{


		private PopupMenu _dropDown;
		private EventHandler menuCommand_ClickHandler;
		/// <summary>
		/// Entries are shown by their ToString text, and entry i uses image i of ImageList.
		/// </summary>
		private ArrayList _menuItems = null;

		public DropDownPictureButton()
		{
			_menuItems = new ArrayList();
			menuCommand_ClickHandler = new EventHandler(MenuCommand_ClickHandler);
			this.MouseDown += new MouseEventHandler(DropDownPictureButton_MouseDown);
		}

		public ArrayList MenuItems
		{
			set {_menuItems = value;}
			get{ return _menuItems;}
		}
		private int _selectedIndex=0;
		public int SelectedIndex {
			set {
				if(value != _selectedIndex) {
					// The previous tick is cleared inside try because the menu may not exist yet,
					// or may hold fewer commands than the old index.
					try {
						_dropDown.MenuCommands[_selectedIndex].Checked=false;
					}
					catch{}
					// An out-of-range value leaves the index, text and image unchanged and raises
					// no event, though the old tick has already been cleared.
					if((value >= 0) && (value <_menuItems.Count)) {
						this._selectedIndex = value;
						this.ImageIndex = this._selectedIndex;
						this.Text = this._menuItems[this._selectedIndex].ToString();
						if(this.SelectedIndexChanged != null)
							this.SelectedIndexChanged(this,new System.EventArgs());}
					this.Invalidate(false);
					this.Update();
				}
			}
			get {
				return this._selectedIndex;}
		}

		public event EventHandler SelectedIndexChanged;

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(this._dropDown != null)
				{
					this._dropDown.MenuCommands.Clear();
					this._dropDown.DestroyHandle();
				}
			}
			base.Dispose(disposing);
		}

		private void DropDownPictureButton_MouseDown(object sender, MouseEventArgs e)
		{
			// Create new menu if first time
			if (_dropDown == null)
			{
				_dropDown = new PopupMenu();
				_dropDown.Animate = Animate.System;
				_dropDown.AnimateStyle = Animation.System;
			}

			// Should only pop up if actually over control (some backgrounds allow this)
			Point pt1 = this.PointToClient(Cursor.Position);
			Rectangle r1 = new Rectangle(new Point(0, 0), this.Size);
			// A mouse-down outside the button's own rectangle returns before the menu is refilled
			// or shown.
			if (!r1.Contains(pt1))
				return;

			_dropDown.MenuCommands.Clear();
			object de;
			for(int i=0;i<_menuItems.Count;i++) {
				de = _menuItems[i];
				_dropDown.MenuCommands.Add(new MenuCommand(de.ToString(), 
					this.ImageList, i,
					Shortcut.None, this.menuCommand_ClickHandler));
				
			}
			if((_selectedIndex>=0) && (_selectedIndex < _dropDown.MenuCommands.Count))
				_dropDown.MenuCommands[_selectedIndex].Checked=true;

			// Work out screen coords to place menu
			Point pt2 = PointToScreen(new Point(0,this.Height));
			// Display primary menu
			_dropDown.TrackPopup(pt2);

		}
		private void MenuCommand_ClickHandler(object sender, EventArgs ea) 
		{
			// Raising mouse-up, leave and lost-focus resets the pressed look before the index
			// changes, since PictureButton clears its press offset on MouseUp.
			this.OnMouseUp(new MouseEventArgs(System.Windows.Forms.MouseButtons.Left,1,0,0,0));
			this.OnMouseLeave(new System.EventArgs());
			this.OnLostFocus(new System.EventArgs());
			int _selIndex=-1;
			if(sender is MenuCommand) {
				if(_dropDown == null)
					return;
				MenuCommand clicked = (MenuCommand)sender;
				// find the index of the MenuCommand in the other List
				if(_dropDown.MenuCommands.Contains(clicked) == true) {
					for(int i=0;i<_dropDown.MenuCommands.Count;i++) {
						if(_dropDown.MenuCommands[i] == clicked) {
							_selIndex=i;
							break;}
					}}
				if(_selIndex >= 0)
					this.SelectedIndex=_selIndex;
			}
		}
	}
}
