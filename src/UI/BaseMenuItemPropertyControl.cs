/*
 * Edits one SunSystems 4 menu item: FillContents copies the item's icon, its category's icon, the
 * mnemonic for the preferred and default locales, and its icon type into virtual properties that
 * subclasses override, and SaveContents writes them back unless the view mode is Browse. In Design
 * mode the constructor indexes the categories of the item's group by name, and UpdateComboBoxImage
 * uses that index to move the item into another category. The validation helpers add a
 * ValidationError when a mnemonic code is already used by another item or matches a reserved
 * pattern. _iconIndex is shared by FillContents, GetIconImage and SaveContents.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Dorveren.SunSystems.App;
using Dorveren.SunSystems.App.Model;
using Dorveren.SunSystems.App.UI;
using Dorveren.SunSystems.V4.Model;
using LansaRio.Common.GUI.FormValidation;
using LansaRio.Common.Util.Error;
using LansaRio.Common.Util.Generic;
using LansaRio.Common.Util.I18N;
using Dorveren.SunSystems.V4.Menu.Model;

#endregion // Using directives

namespace Dorveren.SunSystems.V4.UI
	{
	public partial class BaseMenuItemPropertyControl : BaseNavigatorItemPropertyControl
		{
		#region Static fields

		/// <summary>
		/// Error text that ValidateDuplicatedCodeError attaches to the suffix control.
		/// </summary>
		private static readonly string s_duplicated_code_error = NamespaceResources.GetText(typeof(BaseMenuItemPropertyControl), "duplicated_code_error", "DUPLICATED CODE FOR THIS LANGUAGE.");

		#endregion // Static fields

		#region Constructors

		/// <summary>
		/// Constructs a new property control instance based on the specified menu item value.
		/// </summary>
		/// <param name="sunSystems4MenuItem">The menu item value to consider.</param>
		/// <param name="preferredLocale">Preferred locale.</param>
		/// <param name="defaultLocale">Default locale.</param>
		/// <param name="sunSystems4Controller">Controller of type <see cref="SunSystems4Controller"/> to use.</param>
		/// <param name="viewMode">View mode of the control.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="sunSystems4Controller"/> is null reference.</exception>
		public BaseMenuItemPropertyControl(SunSystems4MenuItem sunSystems4MenuItem, Locale preferredLocale, Locale defaultLocale, SunSystems4Controller sunSystems4Controller, ViewMode viewMode)
			: base(sunSystems4MenuItem, preferredLocale, defaultLocale, viewMode)
			{
			// The check runs before InitializeComponent, so a null controller throws before any
			// layout work.
			ArgumentHelper.CheckNotNull("sunSystems4Controller", sunSystems4Controller);
			InitializeComponent();

			_sun4Controller = sunSystems4Controller;
			// The category index is built only in Design mode. It maps category name to category,
			// so a later category with the same name replaces an earlier one.
			if(ViewMode == ViewMode.Design)
			{
				_existingCategories = new Hashtable();
				foreach(MenuCategory item in sunSystems4MenuItem.Parent.Parent.Children)
				{
					string category_name = item.Name;
					_existingCategories[category_name] = item;
				}
			}
			}
		/// <summary>
		/// For the designer only.
		/// </summary>
		protected BaseMenuItemPropertyControl()
			{
			InitializeComponent();
			}

		#endregion // Constructors

		#region Protected properties

		/// <summary>
		/// These base getters return null and the setters throw, so a subclass must override every
		/// property that FillContents assigns for the item it shows. TypeText is always assigned;
		/// the others are assigned only when the matching data exists.
		/// </summary>
		protected virtual Image IconImage
			{
			get { return null; }
			set { throw new NotImplementedException(@"IconImage"); }
			}

		protected virtual Image CategoryIconImage
			{
			get { return null; }
			set { throw new NotImplementedException(@"CategoryIconImage"); }
			}

		protected virtual string PrefixText
			{
			get { return null; }
			set { throw new NotImplementedException(@"PrefixText"); }
			}

		protected virtual string SuffixText
			{
			get { return null; }
			set { throw new NotImplementedException(@"SuffixText"); }
			}

		protected virtual string SysLangPrefixText
			{
			get { return null; }
			set { throw new NotImplementedException(@"SysLangPrefixText"); }
			}

		protected virtual string SysLangSuffixText
			{
			get { return null; }
			set { throw new NotImplementedException(@"SysLangSuffixText"); }
			}

		protected virtual string TypeText
			{
			get { return null; }
			set { throw new NotImplementedException(@"TypeText"); }
			}

		#endregion // Protected properties

		#region Protected readonly fields

		protected SunSystems4MenuItem SunSystems4MenuItem
			{
			// BackendItem must be a SunSystems4MenuItem, or this cast throws InvalidCastException.
			get { return (SunSystems4MenuItem)BackendItem; }
			}

		protected Dorveren.SunSystems.App.Model.Menu _currentMenu;
		/// <summary>
		/// Set-only. A null value makes IsMnemonicCodeUnique ask the controller instead of scanning
		/// the menu in memory.
		/// </summary>
		public Dorveren.SunSystems.App.Model.Menu CurrentMenu
		{
            set
            {
                if (value==null)
                {
                    _currentMenu = null;
                    return;
                }
                _currentMenu = value;
            }
		}

		#endregion // Protected readonly fields

		#region Public methods

		public override void SaveContents()
			{
			base.SaveContents();
			// In Browse mode only the base class saves; the item itself is left unchanged.
			if (ViewMode != ViewMode.Browse)
				{
				// The same ItemName is written for both locales.
				SunSystems4MenuItem.SetText(ItemName ,PrefferredLocale);
				SunSystems4MenuItem.SetText(ItemName, DefaultLocale );
				SunSystems4MenuItem.DisplayImage = IconImage;
				SunSystems4MenuItem.IconIndex = _iconIndex;
				// The mnemonic uses the trimmed suffix, but Code joins the untrimmed one: prefix
				// "AB" and suffix "C " give mnemonic suffix "C" and Code "ABC ".
				if(!string.IsNullOrEmpty(SuffixText))
					{
					string pre_fix1 = PrefixText;
					string suf_fix1 = SuffixText.Trim();
					Mnemonic mnemonic1 = new Mnemonic(pre_fix1,suf_fix1, PrefferredLocale );
					SunSystems4MenuItem.SetMnemonic(mnemonic1);
					SunSystems4MenuItem.Code = PrefixText + SuffixText;
                    // not necessary to set parent mnemonics as the parent mnemonics not using to build mnemonic of the current child 
					}
				// The default locale takes the system-language prefix and suffix when that suffix
				// is non-empty; otherwise it falls back to a copy of the preferred-locale code.
				if (!string.IsNullOrEmpty(SysLangSuffixText))
					{
					string pre_fix1 = SysLangPrefixText;
					string suf_fix1 = SysLangSuffixText.Trim();
					Mnemonic mnemonic1 = new Mnemonic(pre_fix1, suf_fix1, DefaultLocale);
					SunSystems4MenuItem.SetMnemonic(mnemonic1);
					}
				else
					{
					if(!string.IsNullOrEmpty(SuffixText))
						{
						string pre_fix1 = PrefixText;
						string suf_fix1 = SuffixText.Trim();
						Mnemonic mnemonic1 = new Mnemonic(pre_fix1, suf_fix1, DefaultLocale);
						SunSystems4MenuItem.SetMnemonic(mnemonic1);
						}
					}
				}
			}

		#endregion // Public methods

		#region Protected methods

		protected override void FillContents()
			{

			base.FillContents();
			// The icon index is loaded only when an image exists. Otherwise _iconIndex keeps its
			// current value, 0 for a new control.
			if (null != SunSystems4MenuItem.DisplayImage)
				{
				_iconIndex = SunSystems4MenuItem.IconIndex;
				IconImage = SunSystems4MenuItem.DisplayImage;
				}

			if(null!= SunSystems4MenuItem.Parent && null != SunSystems4MenuItem.Parent.Image)
			{
				CategoryIconImage = SunSystems4MenuItem.Parent.Image;
			}


			Mnemonic prefered_mnemonic = SunSystems4MenuItem.GetMnemonic(PrefferredLocale);
			Mnemonic default_mnemonic = SunSystems4MenuItem.GetMnemonic(DefaultLocale);
			// Each locale fills only its own pair of fields, so a missing mnemonic leaves that
			// pair untouched.
			if (null!=prefered_mnemonic )
				{
				PrefixText = prefered_mnemonic.Prefix;
				SuffixText = prefered_mnemonic.Suffix;
				}
			if (null != default_mnemonic)
				{
				SysLangPrefixText = default_mnemonic.Prefix;
				SysLangSuffixText = default_mnemonic.Suffix;
				}						
			
			// The icon type's enum name is the resource key, and its upper-cased form is passed as
			// the default text.
			TypeText = NamespaceResources.GetText(typeof(Common.Model.Menu.MenuIconType), SunSystems4MenuItem.IconType.ToString(), SunSystems4MenuItem.IconType.ToString().ToUpper());
			}

		/// <summary>
		/// Inverts s_candidatesMap into a name-sorted dictionary, so the combo lists categories in
		/// name order. If two candidates share a name, only the last one is kept. Candidates
		/// without an image are skipped, and the entry named like the item's current category is
		/// selected.
		/// </summary>
		protected void SetImageItems(ImageComboBox imageComboBox)
			{
			if(IsDesignerMode)
			{
				string current_category_name = SunSystems4MenuItem.Parent.Name;
				SortedDictionary<string,MenuCategory> tmp=new SortedDictionary<string,MenuCategory>();
				foreach (KeyValuePair<MenuCategory, string> candidate in s_candidatesMap)
				{
					tmp[candidate.Value]=candidate.Key;
				}
				foreach (KeyValuePair<string, MenuCategory> candidate in tmp )
				{
					MenuCategory category = candidate.Value;
					if (null!=category.Image)
						{
						imageComboBox.ImageList.Images.Add(candidate.Key, category.Image);
                        ImageComboBoxItem imageComboBoxItem = new ImageComboBoxItem(candidate.Key, candidate.Key, false, ForeColor, category);
                        imageComboBox.Items.Add(imageComboBoxItem);
                        if (current_category_name == candidate.Key)
                        {
                            imageComboBox.SelectedItem = imageComboBoxItem;
                        }
						}
				}
			}

			}

		/// <summary>
		/// The mnemonic is built from the controls' raw text, and any error is attached to the
		/// suffix control.
		/// </summary>
		protected void ValidateDuplicatedCodeError(List<ValidationError> errors, Control prefix, Control suffix, Locale locale)
			{
			Mnemonic current = new Mnemonic(prefix.Text, suffix.Text, locale);
			if (!IsMnemonicCodeUnique(current))
				{
				errors.Add(new ValidationError(suffix, s_duplicated_code_error));
				}
			}

		/// <summary>
		/// Text that matches the reserved pattern is still accepted when it equals the item's
		/// existing suffix for that locale. For example, a saved suffix "X1" that matches the
		/// pattern can be kept, but a new match is rejected.
		/// </summary>
		protected void ValidateReservedCodeError(List<ValidationError> errors, Control control, Regex regex, string codeReservedError, Locale locale)
		{
			Mnemonic mn = SunSystems4MenuItem.GetMnemonic(locale);
			if( regex.IsMatch(control.Text))
			{
				if(null ==mn || mn.Suffix != control.Text)
				{
					errors.Add(new ValidationError(control, codeReservedError));
				}

			}
		}
		#endregion // Protected methods

		#region Private methods

		/// <summary>
		/// In Design mode with a current menu set, this scans every item in memory and compares
		/// mnemonics for the same locale. A match whose function GUID equals this item's is the
		/// item itself and is ignored. In that case the controller is not consulted.
		/// </summary>
		private bool IsMnemonicCodeUnique(Mnemonic code)
			{
			ArgumentHelper.CheckNotNull("code", code);
			Guid guid = SunSystems4MenuItem.Function.MenuItemGuid;
            if(ViewMode == ViewMode.Design && null!=_currentMenu)
            {
                foreach (MenuGroup group in _currentMenu.GetMenuGroups())
                {
                    foreach (MenuCategory category in group.Children)
                    {
                        foreach (SunSystems4MenuItem item in category.Children)
                        {
                            Mnemonic mnem = item.GetMnemonic(code.Locale);
                            if (code.Equals(mnem) && item.Function.MenuItemGuid != guid)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            else if (!_sun4Controller.IsMnemonicCodeUnique(code, guid))
            {
                return false;
            }
			return true;

		}

		/// <summary>
		/// The dialog opens at the current index, and the index changes only when the user clicks
		/// OK on a different icon. The image is fetched either way, so Cancel returns the current
		/// icon.
		/// </summary>
		protected Image GetIconImage()
			{
			SelectIconsForm selectIconsForm = new SelectIconsForm((int)_iconIndex);
			if (DialogResult.OK == selectIconsForm.ShowDialog() && _iconIndex != selectIconsForm.SelectedIconIndex)
				{
				_iconIndex = selectIconsForm.SelectedIconIndex;
				}
			Image result = MenuItemImages.GetImage(_iconIndex, false);
			return result;
			}

		/// <summary>
		/// Moves the item to the category chosen in the combo. Choosing the current category's name
		/// does nothing. A name not in the index adds a clone of the candidate to the group;
		/// otherwise the indexed category is reused.
		/// </summary>
		protected void UpdateComboBoxImage(ImageComboBox imageComboBox1)
			{
			if (null != imageComboBox1.SelectedItem)
				{
				MenuCategory currentCategory = SunSystems4MenuItem.Parent;
				MenuGroup menuGroup = currentCategory.Parent;
				MenuCategory clickedCategory = (imageComboBox1.SelectedItem as ImageComboBoxItem).Tag as MenuCategory;
				if(s_candidatesMap[clickedCategory] == currentCategory.Name)
				{
				    return;
				}
				if(! _existingCategories.ContainsKey(s_candidatesMap[clickedCategory]) )
				{
					clickedCategory = clickedCategory.Clone();
					menuGroup.Add(clickedCategory);
				}
				else
				{
					clickedCategory = _existingCategories[s_candidatesMap[clickedCategory]] as MenuCategory;
				}
				
				// The item is removed before the count check, so a category left empty by the move
				// is dropped from both the group and the index.
				currentCategory.Remove(SunSystems4MenuItem);
				clickedCategory.Add(SunSystems4MenuItem);
				if(0==currentCategory.Children.Count)
					{
						menuGroup.Remove(currentCategory);
						_existingCategories.Remove(currentCategory.Name);
					}
				CategoryIconImage = clickedCategory.Image;
				}

			}

		#endregion // Private methods

		private readonly SunSystems4Controller _sun4Controller;
		/// <summary>
		/// Stored as short and cast to int for SelectIconsForm.
		/// </summary>
		protected short _iconIndex;
		/// <summary>
		/// Static, so every instance shares it. It maps each candidate category to the name used
		/// for combo entries and lookups.
		/// </summary>
		private static Dictionary<MenuCategory, string> s_candidatesMap;
		private Hashtable _existingCategories;
		}
	}
