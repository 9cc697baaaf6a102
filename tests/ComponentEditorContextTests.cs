/*
 * Exercises ComponentEditorContext on a real DesignSurface. Each test creates a component and its
 * designer, attaches a context, and checks the result through the designer's verbs, the host's
 * IComponentChangeService or a proxied IUIService. ListComponent's Items property carries
 * AddingEditor, which behaves like a collection editor. TextComponent's default property is a
 * plain string with no editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using PageOfficeASP;
using Xunit;

namespace Tests
{
    public class ComponentEditorContextTests
    {
        [DefaultProperty("Items")]
        public class ListComponent : Component
        {
            /// <summary>
            /// Items has only a getter, so the editor must change this list in place; it then
            /// returns the same reference and OnEditVerb skips SetValue.
            /// </summary>
            readonly List<string> items = new List<string>();

            [Editor(typeof(AddingEditor), typeof(UITypeEditor))]
            public List<string> Items { get { return items; } }
        }

        [DefaultProperty("Text")]
        public class TextComponent : Component
        {
            public string Text { get; set; }
        }

        // Edits as a collection editor does: asks the context for leave, adds an item, reports the change.
        public class AddingEditor : UITypeEditor
        {
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                // Checks that GetService answers with the very object passed as context.
                Assert.Same(context, provider.GetService(typeof(IWindowsFormsEditorService)));
                // The item is added only if the host grants the change, and OnComponentChanged
                // follows so the change service raises ComponentChanged naming this property.
                if (context.OnComponentChanging())
                {
                    ((List<string>)value).Add("edited by " + context.PropertyDescriptor.Name);
                    context.OnComponentChanged();
                }
                return value;
            }
        }

        // An IUIService that records the dialog it is asked to show and answers OK.
        class RecordingUIService : RealProxy
        {
            /// <summary>
            /// Holds the first argument of the last call, which for ShowDialog(Form) is the dialog.
            /// </summary>
            public object Shown;

            public RecordingUIService() : base(typeof(IUIService)) { }

            /// <summary>
            /// Every IUIService call is answered here with DialogResult.OK, whichever method it
            /// was; only ShowDialog is expected to arrive.
            /// </summary>
            public override IMessage Invoke(IMessage message)
            {
                var call = (IMethodCallMessage)message;
                Shown = call.Args[0];
                return new ReturnMessage(DialogResult.OK, null, 0, call.LogicalCallContext, call);
            }
        }

        static ComponentDesigner CreateOnDesignSurface(Type componentType, IServiceProvider parent = null)
        {
            var surface = new DesignSurface(parent);
            // Loading a root Form lets the host create and site further components;
            // CreateComponent then gives the new component a site whose services include
            // IComponentChangeService.
            surface.BeginLoad(typeof(Form));
            var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
            return (ComponentDesigner)host.GetDesigner(host.CreateComponent(componentType));
        }

        static IComponentChangeService ChangeService(ComponentDesigner designer)
        {
            return (IComponentChangeService)designer.Component.Site.GetService(typeof(IComponentChangeService));
        }

        static void InvokeVerb(ComponentDesigner designer, string text)
        {
            // Single throws when no verb or more than one verb carries the text, so the test fails
            // unless the context added exactly one.
            designer.Verbs.Cast<DesignerVerb>().Single(v => v.Text == text).Invoke();
        }

        [Fact]
        public void VerbEditsTheDefaultCollectionPropertyThroughTheContext()
        {
            var designer = CreateOnDesignSurface(typeof(ListComponent));
            MemberDescriptor changed = null;
            // Records which member the change notification named.
            ChangeService(designer).ComponentChanged += (s, e) => changed = e.Member;

            // The third argument is expected to show up as a designer verb with that text.
            new ComponentEditorContext(designer, null, "Edit Items");
            InvokeVerb(designer, "Edit Items");

            Assert.Equal(new[] { "edited by Items" }, ((ListComponent)designer.Component).Items);
            // "Items" is the default property, so the verb edited it, and the editor appended that
            // same name.
            Assert.Equal("Items", changed.Name);
        }

        [Fact]
        public void DefaultPropertyThatIsNoCollectionLeavesNothingToEdit()
        {
            var designer = CreateOnDesignSurface(typeof(TextComponent));

            var context = new ComponentEditorContext(designer, null, "Edit Text");
            InvokeVerb(designer, "Edit Text");

            // A string default property yields no descriptor, so invoking the verb leaves Text
            // untouched.
            Assert.Null(context.PropertyDescriptor);
            Assert.Null(((TextComponent)designer.Component).Text);
        }

        [Fact]
        public void CancelledChangeAnswersFalse()
        {
            var designer = CreateOnDesignSurface(typeof(ListComponent));
            // Throwing the shared Canceled instance from ComponentChanging is how the host
            // declines; the context turns it into false instead of letting it propagate.
            ChangeService(designer).ComponentChanging += (s, e) => { throw CheckoutException.Canceled; };

            Assert.False(new ComponentEditorContext(designer, null).OnComponentChanging());
        }

        [Fact]
        public void ShowDialogGoesThroughTheHostsUIService()
        {
            var uiService = new RecordingUIService();
            var services = new ServiceContainer();
            // The transparent proxy implements IUIService; registered in the surface's parent
            // provider, it is reachable through the component's site.
            services.AddService(typeof(IUIService), uiService.GetTransparentProxy());
            var designer = CreateOnDesignSurface(typeof(ListComponent), services);

            using (var dialog = new Form())
            {
                // Were the dialog shown itself, it would close at once and answer Cancel.
                dialog.Shown += (s, e) => dialog.Close();
                Assert.Equal(DialogResult.OK, new ComponentEditorContext(designer).ShowDialog(dialog));
                Assert.Same(dialog, uiService.Shown);
            }
        }
    }
}
