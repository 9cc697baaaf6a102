/*
 * Lets a component designer run a property's UITypeEditor by acting as the editor's
 * ITypeDescriptorContext and IWindowsFormsEditorService. OnEditVerb reads the component's value
 * through targetProperty and hands it to the editor with this object as both context and provider.
 * It writes the result back only when it is a different object. Change notifications go to the
 * host's IComponentChangeService, and every other service request is forwarded to the component's
 * site.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace PageOfficeASP
{
    internal sealed partial class ComponentEditorContext
    {
        private readonly ComponentDesigner designer;
        private readonly PropertyDescriptor targetProperty;

        /// <summary>
        /// Opens the target property's editor on the component's value and puts the edited value
        /// back into the property.
        /// </summary>
        private void OnEditVerb(object sender, EventArgs e)
        {
            // With no target property there is no editor to open, so the verb does nothing.
            if (targetProperty == null)
            {
                return;
            }
            object value = targetProperty.GetValue(designer.Component);
            UITypeEditor editor = (UITypeEditor)targetProperty.GetEditor(typeof(UITypeEditor));
            object newValue = editor.EditValue(this, this, value);
            // This is a reference comparison. An editor that changes a collection in place returns
            // the same object, so SetValue is skipped, and only a replacement object is written
            // back.
            if (newValue != value)
            {
                targetProperty.SetValue(designer.Component, newValue);
            }
        }

        public IContainer Container
        {
            get
            {
                ISite site = designer.Component.Site;
                // A component without a site has no container, so this answers null rather than
                // throwing.
                return site == null ? null : site.Container;
            }
        }

        public object Instance
        {
            get { return designer.Component; }
        }

        public PropertyDescriptor PropertyDescriptor
        {
            get { return targetProperty; }
        }

        private IComponentChangeService ChangeService
        {
            get { return (IComponentChangeService)GetService(typeof(IComponentChangeService)); }
        }

        /// <summary>
        /// Answers false when the host cancels the change.
        /// </summary>
        public bool OnComponentChanging()
        {
            try
            {
                ChangeService.OnComponentChanging(designer.Component, targetProperty);
            }
            catch (CheckoutException ex)
            {
                // Only the shared Canceled instance means the host declined the change; any other
                // checkout failure is rethrown to the caller.
                if (ex == CheckoutException.Canceled)
                {
                    return false;
                }
                throw;
            }
            return true;
        }

        public void OnComponentChanged()
        {
            ChangeService.OnComponentChanged(designer.Component, targetProperty, null, null);
        }

        public object GetService(Type serviceType)
        {
            // The context answers for these two services itself, so an editor given this object as
            // provider finds the same object it got as context; all other requests go to the site.
            if (serviceType == typeof(IWindowsFormsEditorService) || serviceType == typeof(ITypeDescriptorContext))
            {
                return this;
            }
            ISite site = designer.Component.Site;
            return site == null ? null : site.GetService(serviceType);
        }

        // There is no drop-down area in this context.
        public void CloseDropDown()
        {
        }

        public void DropDownControl(Control control)
        {
        }

        public DialogResult ShowDialog(Form dialog)
        {
            // The host's IUIService is preferred when present; without one the form is shown
            // modally on its own.
            IUIService uiService = (IUIService)GetService(typeof(IUIService));
            if (uiService != null)
            {
                return uiService.ShowDialog(dialog);
            }
            return dialog.ShowDialog();
        }
    }
}
