/*
 * Holds a component designer and an optional target property for a context that serves as type
 * descriptor context, service provider and Windows Forms editor service. The constructors differ
 * in how the target property is chosen and whether a designer verb is registered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.Web;
using System.Web.Security.AntiXss;
using System.Web.Util;

namespace PageOfficeASP
{
    internal sealed partial class ComponentEditorContext : ITypeDescriptorContext, IServiceProvider, IWindowsFormsEditorService
    {
        internal ComponentEditorContext(ComponentDesigner componentDesigner)
        {
            designer = componentDesigner;
        }

        internal ComponentEditorContext(ComponentDesigner componentDesigner,
            PropertyDescriptor property)
        {
            designer = componentDesigner;
            targetProperty = property;
            // With no property given, the component's default property is used only if its type
            // implements ICollection; a default property of type string leaves targetProperty
            // null.
            if (property == null)
            {
                property = TypeDescriptor.GetDefaultProperty(componentDesigner.Component);
                if (property != null && (typeof(ICollection).IsAssignableFrom(property.PropertyType)))
                {
                    targetProperty = property;
                }
            }

        }

        /// <summary>
        /// Chaining runs the property fallback before the verb is added.
        /// </summary>
        internal ComponentEditorContext(ComponentDesigner componentDesigner,
            PropertyDescriptor property, string verbText)
            :
                this(componentDesigner, property)
        {
            // Each call adds another verb, so building two such contexts for one designer
            // registers two verbs.
            designer.Verbs.Add(new DesignerVerb(verbText, new EventHandler(OnEditVerb)));
        }
    }
}
