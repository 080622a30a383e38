/*
 * Supplies the service provider that compiled XAML hands to markup extensions and template
 * builders, plus the helpers those builders call. Context<TTarget> answers a service request in
 * this order: its own provider interfaces, then its name scope, then each static provider in
 * order, and finally the parent provider it was built on. PushParent and PopParent keep a stack of
 * the objects being built, and callers must pair them so that TargetObject and Instance report the
 * current element. ControlStyleLoader creates a context from a template's provider, registers
 * named parts in that context's scope, and binds resources and templated values onto them.
 * XamlIlHelpers caches the property accessors that compiled bindings use, and SharedServices
 * lazily lists the CLR namespaces behind the default XML namespace.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Primitives;
using Avalonia.Data;
using Avalonia.Data.Core;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.XamlIl.Runtime;
using Avalonia.Metadata;
using Avalonia.Styling;

/// <summary>
/// The runtime context of the compiled XAML: the service provider that markup extensions,
/// converters and deferred template factories read while a style or template is being built.
/// </summary>
public static class XamlIlContext
{
    /// <summary>
    /// One context serves one build. It is its own root, target, URI and type-descriptor provider,
    /// so one object answers every provider interface a markup extension asks for.
    /// </summary>
    public class Context<TTarget> : IServiceProvider, ITypeDescriptorContext, IRootObjectProvider,
        IAvaloniaXamlIlEagerParentStackProvider, IProvideValueTarget, IUriContext
    {
        /// <summary>
        /// Asked last, for any service the context does not answer itself. When it is null, those
        /// requests return null.
        /// </summary>
        private readonly IServiceProvider? _parentServiceProvider;
        /// <summary>
        /// Searched in array order, and the first entry whose type matches wins. An earlier entry
        /// therefore shadows a later one that implements the same interface.
        /// </summary>
        private readonly object[] _staticProviders;
        /// <summary>
        /// The objects under construction, outermost first. The last entry is the current target.
        /// </summary>
        private readonly List<object> _parents = new();

        /// <summary>
        /// baseUri must be an absolute URI string, or the Uri constructor throws.
        /// </summary>
        public Context(IServiceProvider parent, object[] staticProviders, string baseUri)
        {
            _parentServiceProvider = parent;
            _staticProviders = staticProviders;
            BaseUri = new Uri(baseUri);
            // Reusing the parent's name scope makes names registered during this build land where
            // the parent's consumers look them up. A new scope is created only when the parent has
            // none.
            AvaloniaNameScope = parent?.GetService(typeof(INameScope)) as INameScope ?? new NameScope();
        }

        /// <summary>
        /// Set after construction, as CreateContext does. IRootObjectProvider.RootObject returns it
        /// unchanged.
        /// </summary>
        public TTarget? RootObject { get; set; }

        public object? IntermediateRoot { get; set; }

        /// <summary>
        /// The property a markup extension is providing a value for. BindResource sets it only for
        /// the duration of one ProvideValue call.
        /// </summary>
        public object? ProvideTargetProperty { get; set; }

        public INameScope AvaloniaNameScope { get; }

        public Uri BaseUri { get; set; }

        /// <summary>
        /// Each push must be matched by a PopParent once the object is finished, or TargetObject
        /// keeps reporting it.
        /// </summary>
        public void PushParent(object parent) => _parents.Add(parent);

        /// <summary>
        /// Popping an empty stack throws, because RemoveAt receives -1.
        /// </summary>
        public void PopParent() => _parents.RemoveAt(_parents.Count - 1);

        /// <summary>
        /// For example, INameScope returns AvaloniaNameScope without asking the parent.
        /// IAvaloniaXamlIlXmlNamespaceInfoProvider falls through to the static providers and
        /// returns SharedServices.Singleton when that is in the array.
        /// </summary>
        public object? GetService(Type serviceType)
        {
            if (serviceType == typeof(IRootObjectProvider) || serviceType == typeof(IAvaloniaXamlIlParentStackProvider) ||
                serviceType == typeof(IProvideValueTarget) || serviceType == typeof(IUriContext) ||
                serviceType == typeof(ITypeDescriptorContext))
                return this;
            if (serviceType == typeof(INameScope))
                return AvaloniaNameScope;
            foreach (var provider in _staticProviders)
            {
                // IsInstanceOfType also matches base classes and implemented interfaces, so a
                // provider is returned for any of the service types it implements.
                if (serviceType.IsInstanceOfType(provider))
                    return provider;
            }
            // Returns null when there is no parent provider.
            return _parentServiceProvider?.GetService(serviceType);
        }

        object IRootObjectProvider.RootObject => RootObject!;

        object IRootObjectProvider.IntermediateRootObject => IntermediateRoot!;

        /// <summary>
        /// The innermost object being built, or null when the stack is empty.
        /// </summary>
        object IProvideValueTarget.TargetObject => _parents.Count > 0 ? _parents[^1] : null!;

        object IProvideValueTarget.TargetProperty => ProvideTargetProperty!;

        // The most distant ancestor comes first, the most direct parent last.
        public IReadOnlyList<object> DirectParentsStack => _parents;

        /// <summary>
        /// Recomputed on every read. It is null when there is no parent, or when the parent does
        /// not supply a parent-stack provider.
        /// </summary>
        public IAvaloniaXamlIlEagerParentStackProvider? ParentProvider =>
            (_parentServiceProvider?.GetService(typeof(IAvaloniaXamlIlParentStackProvider)) as IAvaloniaXamlIlParentStackProvider)?.AsEagerParentStackProvider();

        // Its own parents, the most direct first, then those of the parent provider.
        public IEnumerable<object> Parents
        {
            // Evaluated lazily during enumeration. For example, after pushing A and then B on a
            // context whose parent yields P1 and P2, this yields B, A, P1, P2.
            get
            {
                for (var i = _parents.Count - 1; i >= 0; i--)
                    yield return _parents[i];
                if (ParentProvider is { } parentProvider)
                {
                    foreach (var parent in parentProvider.Parents)
                        yield return parent;
                }
            }
        }

        /// <summary>
        /// The type-descriptor members give only Instance, which matches TargetObject. The
        /// container and descriptor are null, and the change notifications do nothing.
        /// </summary>
        IContainer? ITypeDescriptorContext.Container => null;

        object? ITypeDescriptorContext.Instance => _parents.Count > 0 ? _parents[^1] : null;

        PropertyDescriptor? ITypeDescriptorContext.PropertyDescriptor => null;

        bool ITypeDescriptorContext.OnComponentChanging() => false;

        void ITypeDescriptorContext.OnComponentChanged()
        {
        }
    }
}

namespace CompiledAvaloniaXaml
{
    /// <summary>
    /// The CLR properties that compiled bindings and markup extensions are pointed at.
    /// </summary>
    public static class XamlIlHelpers
    {
        /// <summary>
        /// Each accessor is built on its first request and reused afterwards.
        /// </summary>
        private static IPropertyInfo? s_setterValue;
        private static IPropertyInfo? s_bindings;
        private static IPropertyInfo? s_width;
        private static IPropertyInfo? s_templateSettings;

        /// <summary>
        /// A read-write accessor typed as object, so Setter.Value can hold any value.
        /// </summary>
        public static IPropertyInfo SetterValueProperty() =>
            s_setterValue ??= new ClrPropertyInfo(nameof(Setter.Value), o => ((Setter)o).Value, (o, v) => ((Setter)o).Value = v, typeof(object));

        /// <summary>
        /// The setter casts the incoming value to IList&lt;IBinding&gt;, so assigning any other
        /// type throws InvalidCastException.
        /// </summary>
        public static IPropertyInfo BindingsProperty() =>
            s_bindings ??= new ClrPropertyInfo(nameof(MultiBinding.Bindings), o => ((MultiBinding)o).Bindings, (o, v) => ((MultiBinding)o).Bindings = (IList<IBinding>)v!, typeof(IList<IBinding>));

        /// <summary>
        /// Read-only, since the setter is null. The getter unboxes the object as a Rect before
        /// reading Width.
        /// </summary>
        public static IPropertyInfo WidthProperty() =>
            s_width ??= new ClrPropertyInfo(nameof(Rect.Width), o => ((Rect)o).Width, null, typeof(double));

        /// <summary>
        /// Read-only: compiled bindings can read ProgressBar.TemplateSettings but cannot assign it.
        /// </summary>
        public static IPropertyInfo TemplateSettingsProperty() =>
            s_templateSettings ??= new ClrPropertyInfo(nameof(ProgressBar.TemplateSettings), o => ((ProgressBar)o).TemplateSettings, null, typeof(ProgressBar.ProgressBarTemplateSettings));
    }

    public static class XamlDynamicSetters
    {
        public static void BindContentControlContent(ContentControl target, BindingPriority priority, IBinding binding)
        {
            target.Bind(ContentControl.ContentProperty, binding);
        }
    }

    /// <summary>
    /// The static provider that every context of the theme holds: the XML namespaces of its XAML,
    /// whose default namespace is Avalonia's.
    /// </summary>
    public class SharedServices : IAvaloniaXamlIlXmlNamespaceInfoProvider
    {
        /// <summary>
        /// The one instance placed among the static providers of every context that CreateContext
        /// builds.
        /// </summary>
        public static readonly SharedServices Singleton = new();

        private IReadOnlyDictionary<string, IReadOnlyList<AvaloniaXamlIlXmlNamespaceInfo>>? _xmlNamespaces;

        /// <summary>
        /// Built on first read by scanning every assembly loaded at that moment for XmlnsDefinition
        /// attributes that name one fixed XML namespace. Assemblies loaded later are not added. The
        /// result has a single entry, for the unprefixed default namespace.
        /// </summary>
        public IReadOnlyDictionary<string, IReadOnlyList<AvaloniaXamlIlXmlNamespaceInfo>> XmlNamespaces =>
            _xmlNamespaces ??= new Dictionary<string, IReadOnlyList<AvaloniaXamlIlXmlNamespaceInfo>>
            {
                [""] = AppDomain.CurrentDomain.GetAssemblies()
                    .SelectMany(assembly => assembly.GetCustomAttributes(typeof(XmlnsDefinitionAttribute), false)
                        .Cast<XmlnsDefinitionAttribute>()
                        .Where(definition => definition.XmlNamespace == "https://github.com/avaloniaui")
                        .Select(definition => new AvaloniaXamlIlXmlNamespaceInfo { ClrNamespace = definition.ClrNamespace, ClrAssemblyName = assembly.GetName().Name! }))
                    .ToList()
            };
    }

    public partial class ControlStyleLoader
    {
        /// <summary>
        /// The context of a template builder, on the provider that the deferred template factory
        /// hands it: names register in the template's own scope.
        /// </summary>
        private static XamlIlContext.Context<Styles> CreateContext(IServiceProvider serviceProvider)
        {
            // SharedServices is the only static provider. Every other service comes from the
            // context itself or from serviceProvider.
            var context = new XamlIlContext.Context<Styles>(serviceProvider, new object[] { SharedServices.Singleton }, "avares://MivoTix.Avalonia/");
            // The root is taken only if the provider's root object is a Styles. Otherwise
            // RootObject stays null.
            context.RootObject = (serviceProvider.GetService(typeof(IRootObjectProvider)) as IRootObjectProvider)?.RootObject as Styles;
            return context;
        }

        // Names the part in the template's own scope, where OnApplyTemplate and the styles find it.
        private static void Name(XamlIlContext.Context<Styles> context, StyledElement element, string name)
        {
            // The Name property and the scope registration are both set, so a lookup by name and a
            // lookup through the scope find the same element.
            element.Name = name;
            context.AvaloniaNameScope.Register(name, element);
        }

        // A theme brush in a template: a dynamic resource, so it follows the variant and the accent colour.
        private static void BindResource(XamlIlContext.Context<Styles> context, AvaloniaObject target, AvaloniaProperty property, string key)
        {
            // DynamicResourceExtension reads the target property through IProvideValueTarget, so
            // the property has to be set before ProvideValue is called.
            context.ProvideTargetProperty = property;
            var resourceBinding = new DynamicResourceExtension(key).ProvideValue(context);
            // Cleared straight away so that a later extension served by the same context does not
            // see a stale property.
            context.ProvideTargetProperty = null;
            target.Bind(property, resourceBinding);
        }

        // A frame in the templated control's Background, BorderBrush, BorderThickness and CornerRadius.
        private static void BindFrame(Border border)
        {
            // The four frame properties that a templated control passes down to its Border.
            BindTemplate(border, Border.BackgroundProperty, TemplatedControl.BackgroundProperty);
            BindTemplate(border, Border.BorderBrushProperty, TemplatedControl.BorderBrushProperty);
            BindTemplate(border, Border.BorderThicknessProperty, TemplatedControl.BorderThicknessProperty);
            BindTemplate(border, Border.CornerRadiusProperty, TemplatedControl.CornerRadiusProperty);
        }

        // A value of the templated control.
        private static void BindTemplate(AvaloniaObject target, AvaloniaProperty property, AvaloniaProperty source, BindingMode mode = BindingMode.Default) =>
            target.Bind(property, new TemplateBinding(source) { Mode = mode }.ProvideValue());
    }
}
