// Stands in for Caliburn.Micro 3's WindowManager, a plain WPF stand-in: finds the view for a view
// model by name (…ViewModels.XViewModel → …Views.XView), sets it as DataContext, joins named
// elements to the view model's members and shows it in a window; Screen.TryClose closes it.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public class WindowManager : IWindowManager
    {
        public virtual void ShowWindow(object rootModel)
        {
            var view = CreateView(rootModel);
            var window = view as Window ?? new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight };
            window.DataContext = rootModel;

            if (rootModel is Screen screen)
            {
                // The title follows DisplayName even when the view is a Window with its own Title,
                // unlike Caliburn.Micro 3, which binds only an empty, unbound title.
                window.SetBinding(Window.TitleProperty, new Binding(nameof(Screen.DisplayName)));
                screen.CloseView = dialogResult =>
                {
                    if (dialogResult != null)
                        window.DialogResult = dialogResult;
                    else
                        window.Close();
                };
                window.Closed += (s, e) => screen.CloseView = null;
            }

            window.Show();
        }

        /// <summary>The located view bound to the model, or the model itself when it has no view.</summary>
        public static object CreateView(object model)
        {
            if (model == null)
                return null;

            var name = model.GetType().FullName.Replace(".ViewModels.", ".Views.");
            if (name.EndsWith("ViewModel"))
                name = name.Substring(0, name.Length - "Model".Length);

            var viewType = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name, false))
                .FirstOrDefault(t => t != null && typeof(FrameworkElement).IsAssignableFrom(t));
            // A model without a view is shown as itself, unlike Caliburn.Micro 3, whose locator
            // returns a TextBlock saying the view was not found.
            if (viewType == null)
                return model;

            var view = (FrameworkElement)Activator.CreateInstance(viewType);
            view.DataContext = model;
            BindConventions(view, view, model);
            return view;
        }

        private static void BindConventions(FrameworkElement view, DependencyObject element, object model)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
            {
                if (child is FrameworkElement named && !string.IsNullOrEmpty(named.Name))
                    Bind(named, model);
                BindConventions(view, child, model);
            }
        }

        private static void Bind(FrameworkElement element, object model)
        {
            var type = model.GetType();
            var method = type.GetMethods().FirstOrDefault(m => m.Name == element.Name && m.GetParameters().Length <= 1 && !m.IsSpecialName);
            if (method != null && element is ButtonBase button)
            {
                button.Click += (s, e) => method.Invoke(model, method.GetParameters().Length == 0 ? null : new object[] { button.DataContext });
                var guard = type.GetProperty("Can" + element.Name);
                if (guard != null)
                    button.SetBinding(UIElement.IsEnabledProperty, new Binding(guard.Name));
                return;
            }

            var property = type.GetProperty(element.Name);
            if (property == null)
                return;

            switch (element)
            {
                case Selector selector:
                    selector.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(property.Name));
                    // Only Selected plus the singular name is tried, whereas Caliburn.Micro 3 also
                    // tries the Active and Current prefixes.
                    var selected = type.GetProperty("Selected" + Singularize(property.Name));
                    if (selected != null)
                        selector.SetBinding(Selector.SelectedItemProperty, new Binding(selected.Name) { Mode = BindingMode.TwoWay });
                    break;
                case ItemsControl items:
                    items.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(property.Name));
                    break;
                case TextBox textBox:
                    // Text goes back to the model on lost focus, WPF's default, unlike
                    // Caliburn.Micro 3, which updates the source on every change.
                    textBox.SetBinding(TextBox.TextProperty, new Binding(property.Name) { Mode = property.CanWrite ? BindingMode.TwoWay : BindingMode.OneWay });
                    break;
                case TextBlock textBlock:
                    textBlock.SetBinding(TextBlock.TextProperty, new Binding(property.Name) { Mode = BindingMode.OneWay });
                    break;
                case ToggleButton toggle:
                    toggle.SetBinding(ToggleButton.IsCheckedProperty, new Binding(property.Name) { Mode = property.CanWrite ? BindingMode.TwoWay : BindingMode.OneWay });
                    break;
                case Image image:
                    image.SetBinding(Image.SourceProperty, new Binding(property.Name));
                    break;
                case ContentControl content:
                    // A view model in a content control is shown through its own view.
                    content.Content = CreateView(property.GetValue(model));
                    if (model is INotifyPropertyChanged notifying)
                        notifying.PropertyChanged += (s, e) =>
                        {
                            if (e.PropertyName == property.Name)
                                content.Content = CreateView(property.GetValue(model));
                        };
                    break;
            }
        }

        private static string Singularize(string name)
        {
            if (name.EndsWith("ies"))
                return name.Substring(0, name.Length - 3) + "y";
            return name.TrimEnd('s');
        }
    }
}
