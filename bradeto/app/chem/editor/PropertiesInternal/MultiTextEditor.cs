/*
 * Property grid drop-down editor for MultiTextDataText values. EditValue asks the provider for the
 * editor service and opens a multiline text box as the drop-down. After that returns, it reads the
 * box's MultiText. Ctrl+Enter or closing the drop-down keeps the typed text as a new value. Escape
 * gives back the value the box was filled with. Plain Enter inserts a line break.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;

using static bradeto.Lib.Controls.ChemEdit.ObjectData.Texts.MultiTextData;

namespace bradeto.app.chem.editor.PropertiesInternal
{
  internal class MultiTextEditor : UITypeEditor
  {
    private MultiTextBox textbox;

    public override object EditValue(ITypeDescriptorContext context, 
                                     IServiceProvider provider, 
                                     object value)
    {
      // With no provider, or no editor service, the value is returned unchanged and no drop-down
      // opens.
      if (provider != null)
      {
        IWindowsFormsEditorService service = 
          (IWindowsFormsEditorService)provider.GetService(
          typeof(IWindowsFormsEditorService));

        if (service == null)
          return value;

        textbox = new MultiTextBox(service);
        textbox.Width = 200;
        textbox.Height = 200;
        
        // Any other value type leaves the box empty, and the result is built only from what is
        // typed.
        if (value is MultiTextDataText)
          textbox.MultiText = (MultiTextDataText)value;

        // DropDownControl does not return until CloseDropDown runs or the drop-down is dismissed.
        // Dismissing keeps accept true, so the typed text is taken.
        service.DropDownControl(textbox);

        return textbox.MultiText;
      }

      return value;
    }

    public override UITypeEditorEditStyle GetEditStyle (ITypeDescriptorContext context)
    {
      return UITypeEditorEditStyle.DropDown;
    }

    internal class MultiTextBox : TextBox
    {
      private IWindowsFormsEditorService service;
      private bool accept;
			
      private MultiTextDataText multiText;
      public MultiTextDataText MultiText { 
        get {
          // accept starts true and only Escape clears it. Without Escape, a new object is built
          // from the current text.
          if (accept) {
            return new MultiTextDataText(this.Text);
          }
          return multiText; 
        }
        set { 
          multiText = value;
          this.Text = multiText.Text;
        }
      }

      public MultiTextBox(IWindowsFormsEditorService service)
      {
        accept = true;
        
        this.service = service;
        this.BorderStyle = BorderStyle.None;
        this.Multiline = true;
        this.AcceptsReturn = true;
        this.ScrollBars = ScrollBars.Vertical;
      }

      protected override bool IsInputKey (Keys keyData)
      {
        // Returning false keeps Ctrl+Enter from being handled as text input, so it reaches
        // ProcessDialogKey and does not insert a line break.
        if ((keyData & Keys.KeyCode) == Keys.Return
          && (keyData & Keys.Control) != 0) 
        {
          return false;
        }
        return base.IsInputKey(keyData);
      }
      
      protected override bool ProcessDialogKey(Keys keyData) 
      {
        if ((keyData & Keys.KeyCode) == Keys.Return
          && (keyData & Keys.Control) != 0) 
        {
          service.CloseDropDown();
          return true;
        }

        if ((keyData & Keys.KeyCode) == Keys.Escape)
        {
          // accept is cleared before closing so that EditValue, reading MultiText afterwards, gets
          // the value set before editing.
          accept = false;
          service.CloseDropDown();
          return true;
        }

        return base.ProcessDialogKey(keyData);
      }
    }
  }
}
