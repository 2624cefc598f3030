using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace Syntax.PropertyComponents
{
  /// <summary>
  /// Property grid editor for flag enums: drops down an EnumControlDropdown with one check box a
  /// value and returns the checked combination.
  /// </summary>
  class EnumControlDropdownEditor : UITypeEditor
  {
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      var service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
      if (service == null || value == null)
        return value;

      var dropdown = new Controls.EnumControlDropdown();
      dropdown.SetupEnum(value.GetType(), true, Convert.ToInt32(value));
      service.DropDownControl(dropdown);
      return Enum.ToObject(value.GetType(), dropdown.ValueTag);
    }
  }

  /// <summary>
  /// Property grid editor for whitespace symbols: drops down a CharControlDropdown and returns the
  /// chosen character.
  /// </summary>
  class CharControlDropdownEditor : UITypeEditor
  {
    public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
    {
      var service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
      if (service == null || !(value is char))
        return value;

      var dropdown = new Controls.CharControlDropdown();
      dropdown.SetupChar(typeof(char), (char)value);
      service.DropDownControl(dropdown);
      return dropdown.NewChar;
    }
  }
}
